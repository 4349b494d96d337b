/*
 * Edits cube cells in place: it opens a value editor over the cursor cell, spreads the entered
 * value over the data rows behind that cell, copies a cell value to the clipboard, handles drops
 * of cube elements, and keeps a short undo/redo list. EditCell, and CopyToClipboard in the same
 * way, turns the cursor into a row range [editedRowStart, editedRowStop) of currentMeasure.Index,
 * using matrixScroll. It also sets the shared fields editedColumn, currentAggregation and
 * percentageMode. The editors created by CreateValueEditor call back into ApplyValue, which reads
 * those fields, so they must be set before an editor applies. ApplyValue records undo, dispatches
 * by column data type to ApplyDouble, ApplyDecimal or ApplyString, optionally pushes results down
 * a parent-child hierarchy, then recalculates through CalculateAll. The allocationMethod bit field
 * steers every Apply method: bits 0–1 pick the method, bits 4 and 8 limit which cells change, and
 * bit 0x10 skips division.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using CyraVex.DataEngine;
using CyraVex.Renderer.Chart;
using CyraVex.Resources;
using CyraVex.Types;

#endregion

namespace CyraVex.Controls.Cube
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    public partial class Cube : Control, IChartDataModel, IChartLevelOrder
    {
        public partial class BubbleCrossEventArgs : EventArgs
        {
            private double x;

            private double y;

            public double X => x;
        }

        /// <summary>
        /// Sixteen single-bit masks, so bitFlag[k] equals 1 &lt;&lt; k for k from 0 to 15.
        /// </summary>
        private static readonly int[] bitFlag = new int[16]
        {
            1, 2, 4, 8, 16, 32, 64, 128, 256, 512,
            1024, 2048, 4096, 8192, 16384, 32768
        };

        /// <summary>
        /// Thirty-one entries looked up by position: "0" to "7" sit at 0–7 and again at 16–23, the
        /// gaps are empty strings, and index 30 holds "Summary".
        /// </summary>
        internal static string[] aggregateFunctions = new string[31]
        {
            "0", "1", "2", "3", "4", "5", "6", "7", "", "",
            "", "", "", "", "", "", "0", "1", "2", "3",
            "4", "5", "6", "7", "", "", "", "", "", "", "Summary"
        };

        /// <summary>
        /// Finds the first loaded column of the current measure whose reference space is a
        /// dimension with the given group id and builds its context from that dimension and column;
        /// returns null when no loaded column matches.
        /// </summary>
        internal List<string> GetContextForGroup(string groupIdStr)
        {
            for (int i = 0; i < currentMeasure.LoadedColumns; i++)
            {
                if (currentMeasure.Columns[i].ReferenceSpace is DimensionSpace dim && dim.GroupIdStr == groupIdStr)
                {
                    return GetContextDimension(dim, currentMeasure.Columns[i], null);
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as GetContextForGroup, but over the loaded dimensions of the document's data
        /// space, so no column is passed to GetContextDimension; null when no dimension matches.
        /// </summary>
        internal List<string> GetContextForDataSpace(string groupIdStr)
        {
            DataSpace ds = cubeDocument.Data;
            for (int i = 0; i < ds.LoadedDimensions; i++)
            {
                DimensionSpace dim = ds.Dimensions[i];
                if (dim.GroupIdStr == groupIdStr)
                {
                    return GetContextDimension(dim, null, null);
                }
            }
            return null;
        }

        /// <summary>
        /// Only DragCubeElement payloads are handled; other drag data falls straight through to the
        /// base handler.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DragCubeElement)))
            {
                var point = PointToClient(new Point(e.X, e.Y));
                SetMousePosition(point.X, point.Y);
                // Updates the mouse region for the point under the cursor first, so Move is
                // offered only over a real drop region and None elsewhere.
                e.Effect = ((mouseRegion != 0 && mouseRegion != MouseRegion.mouseNothing) ? DragDropEffects.Move : DragDropEffects.None);
            }
            base.OnDragOver(e);
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DragCubeElement)))
            {
                var point = PointToClient(new Point(e.X, e.Y));
                // SetMousePosition must succeed before anything is dropped; the drop also needs a
                // CubeDesigner parent to carry out the view change.
                if (SetMousePosition(point.X, point.Y))
                {
                    DragCubeElement dragElement = e.Data.GetData(typeof(DragCubeElement)) as DragCubeElement;
                    var designer = Parent as CubeDesigner;
                    if (designer != null && dragElement != null)
                    {
                        int position = 0;
                        int side = 0;
                        // Maps the drop region to a designer side (1 vertical, 2 horizontal, 3
                        // measure) and an insert position; regions not listed keep side 0, and
                        // nothing happens.
                        switch (mouseRegion)
                        {
                            case MouseRegion.mouseVertical:
                                side = 1;
                                // Vertical drops count past the vertical levels and, when measures
                                // are shown in columns, past the 2 + measureHierarchyDepth header
                                // rows before adding the mouse row.
                                position = maximalVertical + (showMeasureInColumn ? (2 + measureHierarchyDepth) : 0) + mouseRow;
                                break;
                            case MouseRegion.mouseHorizontal:
                                side = 2;
                                position = mouseColumn;
                                break;
                            case MouseRegion.mouseMeasure:
                                side = 3;
                                // Reduces the scrolled column or row to a measure slot; for
                                // example, with hScrollValue 0, mouseColumn 5, maximalHorizontal 2
                                // and measureCountHoriz 2, the slot is (0+5-2-1)%2 = 0.
                                position = (showMeasureInColumn ? ((hScrollValue + mouseColumn - maximalHorizontal - 1) % measureCountHoriz) : ((vScrollValue + mouseRow) % measureCountVert));
                                break;
                            case MouseRegion.mouseData:
                                side = 3;
                                // Dropping on the data area appends after the existing measures.
                                position = measureCount;
                                break;
                        }
                        if (side > 0)
                        {
                            // After the view changes, the chart is flagged stale and the composer
                            // is reapplied before the parent repaints, so the drawing matches the
                            // new layout.
                            designer.ChangeView(dragElement.SelectedElements, side, position, 0);
                            IsChartIncorrect = true;
                            designer.ApplyCubeComposer(-1, false);
                            Parent.Refresh();
                        }
                    }
                }
            }
            base.OnDragDrop(e);
        }

        /// <summary>
        /// Resets the undo list and creates both editors hidden, parented to this control, with
        /// ApplyValue as their shared apply callback.
        /// </summary>
        private void CreateValueEditor()
        {
            dataManager = new List<DataManager>();
            dataManagerIndex = 0;
            cubeEditor = new CubeEditor
            {
                Apply = ApplyValue,
                Visible = false,
                Parent = this
            };
            sliderEditor = new SliderEditor
            {
                Apply = ApplyValue,
                Visible = false,
                Parent = this
            };
        }

        /// <summary>
        /// Reports only the cube editor's visibility; the slider editor is not consulted.
        /// </summary>
        private bool EditorIsVisible
        {
            get
            {
                return cubeEditor.Visible;
            }
        }

        /// <summary>
        /// Hides whichever editor is showing, checking the cube editor first; at most one is hidden
        /// per call.
        /// </summary>
        internal void ApplyEditor()
        {
            if (cubeEditor.Visible)
            {
                cubeEditor.Visible = false;
            }
            else if (sliderEditor.Visible)
            {
                sliderEditor.Visible = false;
            }
        }

        /// <summary>
        /// Fills the allocation-weight combo once with the document's active numeric columns, then
        /// picks which of them to select for this edit.
        /// </summary>
        private void SetCombo(CubeDocumentBase document, CubeColumn column)
        {
            var comboBox = cubeEditor.cmbColumns;
            if (comboBox.Items.Count == 0)
            {
                int maxSize = 0;
                comboBox.Sorted = false;
                foreach (CubeColumn cc in document.cubeColumn)
                {
                    if (document.IsActiveNumeric(cc))
                    {
                        // The widest item text, plus 8 pixels, becomes the drop-down width so no
                        // entry is cut off.
                        int v = TextRenderer.MeasureText(cc.ToString(), comboBox.Font).Width;
                        if (v > maxSize)
                        {
                            maxSize = v;
                        }
                        comboBox.Items.Add(cc);
                    }
                }
                comboBox.DropDownWidth = maxSize + 8;
                // Clearing editedColumn right after the first fill forces the selection below to
                // fall on the edited column.
                editedColumn = null;
            }
            // Selects the edited cell's column when it differs from the one edited last time;
            // otherwise the user's previous pick is kept.
            object selectItem = (editedColumn != column.Column) ? column : comboBox.SelectedItem;
            // Switching Sorted off and back on makes the combo sort its items again before the
            // selection is restored.
            comboBox.Sorted = false;
            comboBox.Sorted = true;
            comboBox.SelectedItem = selectItem;
        }

        /// <summary>
        /// Counts how many dimension levels the cursor cell spans, horizontal and vertical
        /// together, by walking the navigationTable bits of its header entries; -1 when the
        /// horizontal scroll entry is negative.
        /// </summary>
        private int CalculateEditedLevel()
        {
            int i = 0;
            int index;
            int mask;
            int indexHS = vColumnScroll[cursorHPosition / measureCountVert];
            if (indexHS < 0)
            {
                return -1;
            }
            int column = navigationTable[indexHS];
            // Horizontal level bits start at 65536; each level with a dimension column (index
            // below DimensionCount) is counted, and the walk stops at the first level whose bit is
            // clear, that level included.
            for (index = 0, mask = 65536; index <= maximalHorizontal; index++)
            {
                if (cubeDocument.horizontalColumn[index] < currentMeasure.DimensionCount)
                {
                    i++;
                }
                if ((column & mask) == 0)
                {
                    break;
                }
                mask <<= 1;
            }
            // Vertical level bits start at 1 and walk up to maximalVertical levels under the same
            // counting and stopping rule.
            int indexVS = currentMeasure.Index[hColumnScroll[cursorVPosition / measureCountHoriz]];
            column = navigationTable[indexVS];
            int v = 0;
            for (mask = 1; v < maximalVertical; v++)
            {
                if (cubeDocument.verticalColumn[v] < currentMeasure.DimensionCount)
                {
                    i++;
                }
                if ((column & mask) == 0)
                {
                    break;
                }
                mask <<= 1;
            }
            return i;
        }

        /// <summary>
        /// Returns -1 when the cell cannot be edited at all and 0 when it is read-only or when it
        /// is an Int32 column on a partial level; otherwise 7, or 4 when the cell is on a partial
        /// level and aggregated. Callers treat &lt;= 0 as no edit and &lt; 0 as nothing to copy.
        /// </summary>
        private int EditPossibility(bool checkHyperlink)
        {
            int defaultStyle = 7;
            if (currentMeasure == null || currentMeasure.EnabledRows <= 0)
            {
                return -1;
            }
            // licznikEdytowanychPoziomow is compared with DimensionCount below and in EditCell:
            // equal means the cell sits at full dimension depth.
            licznikEdytowanychPoziomow = CalculateEditedLevel();
            if (licznikEdytowanychPoziomow < 0)
            {
                return -1;
            }
            int c = SelectEditedRegion();
            if (c >= 0)
            {
                if (editedRowStart >= editedRowStop)
                {
                    return -1;
                }
                CubeColumn cell = cubeDocument.cubeColumn[c];
                editedColumn = cell.Column;
                currentAggregation = cell.Aggregation;
                if (editedColumn.IsReadOnly)
                {
                    if (checkHyperlink && editedColumn.Formula != null && editedColumn.DataType == ColumnBase.ColumnType.type_String)
                    {
                        string link = editedColumn.AggregateForString(currentMeasure.Index, editedRowStart, editedRowStop, cell.Aggregation);
                        // Length above 10 keeps IndexOf(start 3, count 7) inside the string; the
                        // link must have "://" at position 3 to 9 and parse as an absolute http or
                        // https URI before it is opened.
                        if (link.Length > 10 && link.IndexOf("://", 3, 7, StringComparison.Ordinal) > 2
                            && Uri.TryCreate(link.Trim(), UriKind.Absolute, out Uri linkUri)
                            && (linkUri.Scheme == Uri.UriSchemeHttp || linkUri.Scheme == Uri.UriSchemeHttps))
                        {
                            try
                            {
                                Process.Start(linkUri.AbsoluteUri);
                            }
                            catch (Exception e)
                            {
                                // A failure to start the browser is shown to the user, not thrown,
                                // and the method still returns 0.
                                MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                    }
                    return 0;
                }
                // Below full depth, one cell covers several rows, so aggregated cells drop to
                // style 4 and Int32 columns cannot be edited.
                if (licznikEdytowanychPoziomow != currentMeasure.DimensionCount)
                {
                    if (cell.Aggregation != 0)
                    {
                        defaultStyle = 4;
                    }
                    if (editedColumn.DataType == ColumnBase.ColumnType.type_Int32)
                    {
                        return 0;
                    }
                }
            }
            return defaultStyle;
        }

        /// <summary>
        /// Opens the right editor over the cursor cell for a typed character; '\0' instead clears
        /// the cell's rows directly.
        /// </summary>
        private void EditCell(char input)
        {
            // Moving by zero keeps the cursor inside valid bounds before the position is read.
            MoveCursor(0, 0);
            if (ReadOnly || EditPossibility(checkHyperlink: true) <= 0)
            {
                return;
            }
            int r = cursorHPosition - vScrollValue;
            int c = cursorVPosition - hScrollValue;
            int measure;
            int matrixIndex;
            // Picks the measure from the cursor's slot along the measure axis, and the
            // matrixScroll index of the cell's group from the other coordinates.
            if (showMeasureInColumn)
            {
                measure = measureHierarchy[cursorVPosition % measureCountHoriz];
                matrixIndex = vScrollCount * (cursorVPosition / measureCountHoriz - leftMatrixRange) + cursorHPosition;
            }
            else
            {
                measure = measureHierarchy[cursorHPosition % measureCountVert];
                matrixIndex = vScrollCount * (cursorVPosition - leftMatrixRange) + cursorHPosition / measureCountVert;
            }
            // matrixScroll holds row boundaries: this entry starts the range, and the next
            // non-negative entry ends it, skipping negative fillers.
            editedRowStart = matrixScroll[matrixIndex];
            while (matrixScroll[++matrixIndex] < 0) { }
            editedRowStop = matrixScroll[matrixIndex];
            // An empty range (start not below stop) has no rows to edit.
            if (editedRowStart >= matrixScroll[matrixIndex])
            {
                return;
            }
            CubeColumn cell = cubeDocument.cubeColumn[measure];
            SetCombo(cubeDocument, cell);
            editedColumn = cell.Column;
            currentAggregation = cell.Aggregation;
            percentageMode = (cell.Format != null && cell.Format.Contains("P"));
            cubeEditor.comboOp.Enabled = true;
            if (licznikEdytowanychPoziomow != currentMeasure.DimensionCount)
            {
                // Below full depth, dictionary columns, date columns, First over more than one
                // row, and any aggregation other than none or the averages force the editor into
                // the fixed operation at index 2, with '=' and '+' turned into '*'.
                bool forceMulti = editedColumn.Dictionary != null || editedColumn.ExternalType == ColumnBase.ExternalTypeEnum.typeDate;
                if (currentAggregation == AggregateFunction.afFirst && editedRowStop - editedRowStart > 1)
                {
                    forceMulti = true;
                }
                else if (currentAggregation != AggregateFunction.afAverage && currentAggregation != AggregateFunction.afAverageWeighted && currentAggregation != 0)
                {
                    forceMulti = true;
                }
                if (forceMulti)
                {
                    if (input == '=' || input == '+')
                    {
                        input = '*';
                    }
                    cubeEditor.comboOp.Enabled = false;
                    cubeEditor.comboOp.SelectedIndex = 2;
                }
            }
            // Count and CountDistinct cells are not editable values, so no editor opens for them.
            if (cell.Aggregation == AggregateFunction.afCountDistinct || cell.Aggregation == AggregateFunction.afCount)
            {
                return;
            }
            int countUnknown = 0;
            object firstValue = null;
            switch (editedColumn.DataType)
            {
                case ColumnBase.ColumnType.type_Double:
                case ColumnBase.ColumnType.type_Decimal:
                    firstValue = editedColumn.Aggregate(currentMeasure.Index, editedRowStart, editedRowStop, currentAggregation);
                    // countUnknown is the number of rows in the range that the Count aggregate
                    // does not count.
                    countUnknown = editedRowStop - editedRowStart - (int)editedColumn.Aggregate(currentMeasure.Index, editedRowStart, editedRowStop, AggregateFunction.afCount);
                    break;
                case ColumnBase.ColumnType.type_Int32:
                    return;
                default:
                    firstValue = editedColumn.AggregateForString(currentMeasure.Index, editedRowStart, editedRowStop, AggregateFunction.afSum);
                    // The "{...}" marker from string aggregation shows as an empty starting value
                    // in the editor.
                    if (firstValue.ToString() == "{...}")
                    {
                        firstValue = string.Empty;
                    }
                    countUnknown = editedRowStop - editedRowStart - int.Parse(editedColumn.AggregateForString(currentMeasure.Index, editedRowStart, editedRowStop, AggregateFunction.afCount));
                    break;
            }
            // Converts the cursor's visible row into a pixel top, and its visible column into a
            // columnPosition slot past the header columns; x and y are that column's left and
            // right edges.
            r = r * rowSize + (int)cubeOffsetY;
            c = c + maximalHorizontal + (showMeasureInColumn ? 1 : 2);
            int x = columnPosition[c];
            int y = columnPosition[c + 1];
            // '\0' means clear: strings get an empty value, numbers get NaN, through ApplyValue
            // with allocation method 0.
            if (input == '\0')
            {
                if (editedColumn.DataType == ColumnBase.ColumnType.type_String)
                {
                    ApplyValue(null, null, string.Empty, 0);
                }
                else
                {
                    ApplyValue(null, (doubleType)0.0, (doubleType)double.NaN, 0);
                }
                return;
            }
            int count = editedRowStop - editedRowStart;
            // A single row whose parent-child entry is at or above 268435456 is counted as 2,
            // which keeps it off the dictionary path below.
            if (count == 1 && editedColumn.IsParentChildCalculated && currentMeasure.ParentChildModel != null && currentMeasure.ParentChildModel[currentMeasure.Index[editedRowStart]] >= 268435456)
            {
                count = 2;
            }
            if (editedColumn.Dictionary == null || count > 1)
            {
                // Percent-formatted values are shown times 100, so 0.15 appears as 15; ApplyValue
                // divides them back.
                if (firstValue is double && !double.IsNaN((double)firstValue) && percentageMode)
                {
                    firstValue = 100.0 * (double)firstValue;
                }
                cubeEditor.Show(firstValue, cell, count, countUnknown, input, new Rectangle(x, r, y - x - 1, rowSize - 1), Bounds);
                return;
            }
            // A single dictionary row that holds a double opens the slider when the cell has a
            // format, and the cube editor otherwise.
            if (firstValue is double)
            {
                if (string.IsNullOrEmpty(cell.Format))
                {
                    cubeEditor.Show(firstValue, cell, count, countUnknown, input, new Rectangle(x, r, y - x - 1, rowSize - 1), Bounds);
                }
                else
                {
                    sliderEditor.Show(new Rectangle(x, r, y - x - 1, rowSize - 1), cell, (double)firstValue);
                }
            }
            else
            {
                cubeEditor.Show(firstValue, cell, count, countUnknown, input, new Rectangle(x, r, y - x - 1, rowSize - 1), Bounds);
            }
        }

        /// <summary>
        /// Copies the aggregated value of the cursor cell as text; an empty result clears the
        /// clipboard instead.
        /// </summary>
        private void CopyToClipboard()
        {
            if (cubeEditor.Visible)
            {
                // Moves focus back from a visible editor to the grid before the cursor is read.
                Focus();
            }
            MoveCursor(0, 0);
            if (EditPossibility(checkHyperlink: false) < 0)
            {
                return;
            }
            int index;
            if (showMeasureInColumn)
            {
                index = vScrollCount * (cursorVPosition / measureCountHoriz - leftMatrixRange) + cursorHPosition;
                editedRowStart = matrixScroll[index];
                while (matrixScroll[++index] < 0) { }
                editedRowStop = matrixScroll[index];
            }
            else
            {
                index = vScrollCount * (cursorVPosition - leftMatrixRange) + cursorHPosition / measureCountVert;
                editedRowStart = matrixScroll[index];
                while (matrixScroll[++index] < 0) { }
                editedRowStop = matrixScroll[index];
            }
            // No rows in the range means nothing to copy, and the clipboard is left unchanged.
            if (editedRowStart >= matrixScroll[index])
            {
                return;
            }
            string value;
            switch (editedColumn.DataType)
            {
                case ColumnBase.ColumnType.type_Double:
                case ColumnBase.ColumnType.type_Decimal:
                    {
                        double z = editedColumn.Aggregate(currentMeasure.Index, editedRowStart, editedRowStop, currentAggregation);
                        // NaN and positive infinity copy as empty text; date columns go through
                        // contextDate to get date text.
                        if (double.IsNaN(z) || double.IsPositiveInfinity(z))
                        {
                            value = string.Empty;
                        }
                        else if (editedColumn.ExternalType == ColumnBase.ExternalTypeEnum.typeDate)
                        {
                            contextDate.DateTime = z;
                            value = contextDate.ToString();
                        }
                        else
                        {
                            value = z.ToString();
                        }
                        break;
                    }
                case ColumnBase.ColumnType.type_Int32:
                    {
                        // For dimension columns, a measure found by SelectEditedRegion that has a
                        // data column is aggregated through that column by reference, with
                        // dictionary codes turned into descriptions; otherwise the dimension's own
                        // aggregate text is used.
                        int gr = SelectEditedRegion();
                        CubeColumn mea = gr >= 0 ? cubeDocument.cubeColumn[gr] : null;
                        ColumnBase grC = (mea != null) ? mea.DataColumn : null;
                        if (grC != null)
                        {
                            if (grC.DataType == ColumnBase.ColumnType.type_String)
                            {
                                value = mea.Column.AggregateByReferenceForString(currentMeasure.Index, editedRowStart, editedRowStop, grC, currentAggregation);
                                if (grC.Dictionary != null)
                                {
                                    value = grC.Dictionary.GetDescription(value);
                                }
                            }
                            else
                            {
                                double z = mea.Column.AggregateByReference(currentMeasure.Index, editedRowStart, editedRowStop, grC, currentAggregation);
                                value = (double.IsNaN(z) ? string.Empty : z.ToString());
                            }
                        }
                        else
                        {
                            value = editedColumn.AggregateForDimension(currentMeasure.Index, editedRowStart, editedRowStop, currentAggregation);
                        }
                        break;
                    }
                default:
                    value = editedColumn.AggregateForString(currentMeasure.Index, editedRowStart, editedRowStop, currentAggregation);
                    break;
            }
            // Clipboard.SetText throws on null or empty text, so an empty value clears the
            // clipboard instead.
            if (string.IsNullOrEmpty(value))
            {
                Clipboard.Clear();
                return;
            }
            Clipboard.SetText(value);
        }

        /// <summary>
        /// Counts the rows an allocation touches: all rows when bits 4 and 8 are clear, only rows
        /// the Count aggregate counts when bit 4 is set, and the rest when only bit 8 is set; for
        /// example, 10 rows with 7 counted give 7 or 3.
        /// </summary>
        private int CountElements(int allocationMethod, int editedRowStart, int editedRowStop, int[] Index)
        {
            int count = editedRowStop - editedRowStart;
            if ((allocationMethod & 0xC) != 0)
            {
                int countKnown = (int)editedColumn.Aggregate(Index, editedRowStart, editedRowStop, AggregateFunction.afCount);
                count = (((allocationMethod & 4) == 0) ? (count - countKnown) : countKnown);
            }
            return count;
        }

        /// <summary>
        /// Rows whose parent-child entry is at or above 268435456 have children: rows whose low 27
        /// bits equal the row's id. The parent's new value is spread over those children with the
        /// same allocation, the children's previous sum serving as the old value, and the step
        /// recurses into the children.
        /// </summary>
        private void ApplyForParentChild(int allocationMethod, int start, int stop, int[] index)
        {
            uint[] parentChildModel = currentMeasure.ParentChildModel;
            for (int n = start; n < stop; n++)
            {
                int id = index[n];
                if (parentChildModel[id] >= 268435456)
                {
                    List<int> list = new List<int>();
                    doubleType sum = -1E+307;
                    doubleType[] doubleData = editedColumn.doubleData;
                    for (int i = 0; i < currentMeasure.LoadedRows; i++)
                    {
                        if ((parentChildModel[i] & 0x7FFFFFF) == id && i != id)
                        {
                            if (doubleData != null)
                            {
                                sum += doubleData[i];
                            }
                            else
                            {
                                sum = (doubleType)(sum + editedColumn.decimalData[i]);
                            }
                            list.Add(i);
                        }
                    }
                    // Decimal columns go through ApplyDecimal and double columns through
                    // ApplyDouble; recursion happens only when the spread succeeded.
                    if (list.Count > 0 && (((doubleData == null) ? ApplyDecimal(sum, (doubleType)editedColumn.decimalData[id], allocationMethod, 0, list.Count, list.ToArray()) : ApplyDouble(sum, doubleData[id], allocationMethod, 0, list.Count, list.ToArray()))))
                    {
                        ApplyForParentChild(allocationMethod, 0, list.Count, list.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Writes newValue into the double column for the rows
        /// Index[editedRowStart..editedRowStop), following the allocation bits; returns false when
        /// no rows qualify or the proportional weights sum to zero.
        /// </summary>
        private bool ApplyDouble(doubleType oldValue, doubleType newValue, int allocationMethod, int editedRowStart, int editedRowStop, int[] Index)
        {
            int count = CountElements(allocationMethod, editedRowStart, editedRowStop, Index);
            // With no qualifying rows, only the -1E+307 value is still written, so every row gets
            // it.
            if (count == 0 && newValue.Value != -1E+307)
            {
                return false;
            }
            doubleType[] doubleData = editedColumn.doubleData;
            // changeAll means neither bit 4 nor bit 8 is set; otherwise a row qualifies when its
            // being -1E+307 matches unknownModify, so bit 8 targets those rows and bit 4 the rest.
            bool changeAll = (allocationMethod & 0xC) == 0;
            bool unknownModify = (allocationMethod & 8) != 0;
            // A newValue of -1E+307 bypasses allocation and is written to every row; otherwise
            // bits 0–1 choose set (0), add difference (1) or proportional (2 and 3).
            switch ((newValue.Value == -1E+307) ? (-1) : (allocationMethod & 3))
            {
                case -1:
                    {
                        for (int j = editedRowStart; j < editedRowStop; j++)
                        {
                            doubleData[Index[j]] = newValue;
                        }
                        break;
                    }
                case 0:
                    {
                        // Set: the value is split evenly (100 over 4 rows gives 25 each) unless
                        // bit 0x10 gives each row the full value. Average multiplies by rows/count
                        // so the average hits the target, and weighted average copies the value
                        // unchanged.
                        doubleType repeat = (currentAggregation != AggregateFunction.afAverage) ? ((currentAggregation != AggregateFunction.afAverageWeighted) ? ((allocationMethod & 0x10) != 0 ? newValue : (newValue / (doubleType)count)) : newValue) : (newValue * (doubleType)((double)(editedRowStop - editedRowStart) / (double)count));
                        for (int i = editedRowStart; i < editedRowStop; i++)
                        {
                            int n = Index[i];
                            if (changeAll || (doubleData[n].Value == -1E+307) == unknownModify)
                            {
                                doubleData[n] = repeat;
                            }
                        }
                        break;
                    }
                case 1:
                    {
                        doubleType repeat = newValue - oldValue;
                        // Add: the difference is split over count rows; for Average it is scaled
                        // by rows/count, and for weighted average it is newValue times count (bit
                        // 4) or rows, minus oldValue times the counted rows, divided by count.
                        repeat = ((currentAggregation != AggregateFunction.afAverage) ? ((currentAggregation != AggregateFunction.afAverageWeighted) ? (repeat / (doubleType)count) : ((newValue * (doubleType)(((allocationMethod & 4) > 0) ? count : (editedRowStop - editedRowStart)) - oldValue * (doubleType)CountElements(4, editedRowStart, editedRowStop, Index)) / (doubleType)count)) : (repeat / (doubleType)count * (doubleType)(editedRowStop - editedRowStart)));
                        for (int i = editedRowStart; i < editedRowStop; i++)
                        {
                            int n = Index[i];
                            if (changeAll || (doubleData[n].Value == -1E+307) == unknownModify)
                            {
                                doubleData[n] += repeat;
                            }
                        }
                        break;
                    }
                default:
                    {
                        // Proportional: the weights come from the column chosen in the combo; with
                        // nothing chosen, the allocation fails.
                        if (!(cubeEditor.cmbColumns.SelectedItem is CubeColumn cell))
                        {
                            return false;
                        }
                        ColumnBase column = cell.Column;
                        bool isDouble = column.DataType == ColumnBase.ColumnType.type_Double;
                        doubleType sum = 0;
                        for (int i = editedRowStart; i < editedRowStop; i++)
                        {
                            int n = Index[i];
                            if (changeAll || (doubleData[n].Value == -1E+307) == unknownModify)
                            {
                                sum += (doubleType)(isDouble ? (double)column.doubleData[n] : (double)column.decimalData[n]);
                            }
                        }
                        // A zero weight sum would divide by zero, so the allocation is refused.
                        if (sum == (doubleType)0)
                        {
                            return false;
                        }
                        bool store = true;
                        // Method 3 spreads only the change from oldValue and adds it, skipping
                        // rows whose weight is NaN; method 2 overwrites with the full share.
                        if ((allocationMethod & 3) == 3)
                        {
                            store = false;
                            newValue -= oldValue;
                        }
                        if (currentAggregation == AggregateFunction.afAverage)
                        {
                            newValue *= (doubleType)(editedRowStop - editedRowStart);
                        }
                        else if (currentAggregation == AggregateFunction.afAverageWeighted)
                        {
                            newValue *= (doubleType)count;
                        }
                        for (int i = editedRowStart; i < editedRowStop; i++)
                        {
                            int n = Index[i];
                            if (changeAll || (doubleData[n].Value == -1E+307) == unknownModify)
                            {
                                double value = isDouble ? (double)column.doubleData[n] : (double)column.decimalData[n];
                                if (store)
                                {
                                    // Each row gets newValue scaled by its share of the weight
                                    // sum; weights 1 and 3 with 100 give 25 and 75.
                                    doubleData[n] = newValue * (doubleType)value / sum;
                                    continue;
                                }
                                if (!double.IsNaN(value))
                                {
                                    doubleData[n] += newValue * (doubleType)value / sum;
                                }
                            }
                        }
                        break;
                    }
            }
            return true;
        }

        /// <summary>
        /// Decimal counterpart of ApplyDouble: the same allocation bits and row filter, but every
        /// share is rounded to the data space Precision, and rounding leftovers are carried on so
        /// the stored shares add up to the target.
        /// </summary>
        private bool ApplyDecimal(doubleType oldValue, doubleType newValue, int allocationMethod, int editedRowStart, int editedRowStop, int[] Index)
        {
            int count = CountElements(allocationMethod, editedRowStart, editedRowStop, Index);
            if (count == 0 && newValue.Value != -1E+307)
            {
                return false;
            }
            int round = cubeDocument.Data.Precision;
            decimalType hold = (decimalType)newValue;
            // Averages are turned into totals first, the new and old values alike, so the splits
            // below work on sums.
            if (currentAggregation == AggregateFunction.afAverage)
            {
                hold *= (double)(editedRowStop - editedRowStart);
                oldValue *= (doubleType)(editedRowStop - editedRowStart);
            }
            if (currentAggregation == AggregateFunction.afAverageWeighted)
            {
                hold *= (double)count;
                oldValue *= (doubleType)CountElements(4, editedRowStart, editedRowStop, Index);
            }
            hold.Round(round);
            newValue = (doubleType)hold;
            decimalType[] decimalData = editedColumn.decimalData;
            bool changeAll = (allocationMethod & 0xC) == 0;
            bool unknownModify = (allocationMethod & 8) != 0;
            double remainder = 0.0;
            // Without bit 0x10, shares are spread with a running remainder; with it, count becomes
            // 1 and each qualifying row receives the whole value.
            bool remainding = (allocationMethod & 0x10) == 0;
            if (!remainding)
            {
                count = 1;
            }
            switch ((newValue.Value == -1E+307) ? (-1) : (allocationMethod & 3))
            {
                case -1:
                    {
                        for (int k = editedRowStart; k < editedRowStop; k++)
                        {
                            // decimal.MinValue is the decimal counterpart of -1E+307 and is
                            // written to every row, with no filter.
                            decimalData[Index[k]].Value = new decimal(-1, -1, -1, isNegative: true, 0);
                        }
                        break;
                    }
                case 0:
                    {
                        for (int j = editedRowStart; j < editedRowStop; j++)
                        {
                            int n = Index[j];
                            if (changeAll || (decimalData[n].Value == new decimal(-1, -1, -1, isNegative: true, 0)) == unknownModify)
                            {
                                // Each share divides what is left by the rows left, so rounding
                                // error reaches the last row; for example, 100 over 3 rows at
                                // precision 2 gives 33.33 first, and the last row takes whatever
                                // 100 minus the earlier shares leaves.
                                decimalType ratio = (decimalType)((newValue - (doubleType)remainder) / (doubleType)count);
                                if (round != 4)
                                {
                                    // Rounding is skipped when Precision is 4.
                                    ratio.Round(round);
                                }
                                decimalData[n] = ratio;
                                if (remainding)
                                {
                                    remainder += (double)ratio;
                                    count--;
                                }
                            }
                        }
                        break;
                    }
                case 1:
                    {
                        // Add works like set but on the difference from oldValue, adding each
                        // share to the stored decimal.
                        newValue -= oldValue;
                        for (int i = editedRowStart; i < editedRowStop; i++)
                        {
                            int n = Index[i];
                            if (changeAll || (decimalData[n].Value == new decimal(-1, -1, -1, isNegative: true, 0)) == unknownModify)
                            {
                                decimalType ratio = (decimalType)((newValue - (doubleType)remainder) / (doubleType)count);
                                if (round != 4)
                                {
                                    ratio.Round(round);
                                }
                                decimalData[n] += ratio;
                                if (remainding)
                                {
                                    remainder += (double)ratio;
                                    count--;
                                }
                            }
                        }
                        break;
                    }
                case 2:
                case 3:
                    {
                        // Proportional allocation for methods 2 and 3, weighted by the combo's
                        // column; weights equal to -1E+307 are left out of the total and the valid
                        // count.
                        if (!(cubeEditor.cmbColumns.SelectedItem is CubeColumn cell))
                        {
                            return false;
                        }
                        ColumnBase column = cell.Column;
                        bool isDouble = column.DataType == ColumnBase.ColumnType.type_Double;
                        doubleType totalForCell = 0;
                        int validCells = 0;
                        for (int i = editedRowStart; i < editedRowStop; i++)
                        {
                            int n = Index[i];
                            if (changeAll || (decimalData[n].Value == new decimal(-1, -1, -1, isNegative: true, 0)) == unknownModify)
                            {
                                doubleType cellValue = isDouble ? column.doubleData[n] : ((doubleType)column.decimalData[n]);
                                if (cellValue != (doubleType)(-1E+307))
                                {
                                    totalForCell += cellValue;
                                    validCells++;
                                }
                            }
                        }
                        if (totalForCell == (doubleType)0 || validCells == 0)
                        {
                            return false;
                        }
                        bool store = true;
                        if (currentAggregation == AggregateFunction.afAverageWeighted)
                        {
                            // Weighted average rescales the target from count rows to the rows
                            // with valid weights.
                            newValue = newValue / (doubleType)count * (doubleType)validCells;
                        }
                        if ((allocationMethod & 3) == 3)
                        {
                            store = false;
                            newValue -= oldValue;
                        }
                        for (int i = editedRowStart; i < editedRowStop; i++)
                        {
                            int n = Index[i];
                            if (changeAll || (decimalData[n].Value == new decimal(-1, -1, -1, isNegative: true, 0)) == unknownModify)
                            {
                                double value = isDouble ? (double)column.doubleData[n] : (double)column.decimalData[n];
                                // Rows with a NaN weight are skipped; when storing, they are set
                                // to decimal.MinValue.
                                if (double.IsNaN(value))
                                {
                                    if (store)
                                    {
                                        decimalData[n].Value = new decimal(-1, -1, -1, isNegative: true, 0);
                                    }
                                    continue;
                                }
                                // The exact share plus the carried remainder is rounded and
                                // stored, and the rounding gap goes to the next row; with three
                                // equal weights and 100, the gaps left by 33.33 build up until a
                                // later share rounds up.
                                double change = (double)(newValue * (doubleType)value / totalForCell);
                                decimalType newVal = (decimalType)(change + remainder);
                                if (round != 4)
                                {
                                    newVal.Round(round);
                                }
                                if (store)
                                {
                                    decimalData[n] = newVal;
                                }
                                else
                                {
                                    decimalData[n] += newVal;
                                }
                                remainder = change + remainder - (double)newVal;
                            }
                        }
                        break;
                    }
            }
            return true;
        }

        /// <summary>
        /// Writes newValue into the string rows of the edited range: all rows (0), only non-empty
        /// rows (bit 4) or only empty rows (bit 8); both bits set matches no case and changes
        /// nothing. Always returns true.
        /// </summary>
        private bool ApplyString(string oldValue, string newValue, int allocationMethod)
        {
            string[] stringData = editedColumn.stringData;
            int[] index = currentMeasure.Index;
            switch (allocationMethod & 0xC)
            {
                case 0:
                    {
                        for (int i = editedRowStart; i < editedRowStop; i++)
                        {
                            stringData[index[i]] = newValue;
                        }
                        break;
                    }
                case 4:
                    {
                        for (int j = editedRowStart; j < editedRowStop; j++)
                        {
                            int n = index[j];
                            if (stringData[n] != string.Empty)
                            {
                                stringData[n] = newValue;
                            }
                        }
                        break;
                    }
                case 8:
                    {
                        for (int k = editedRowStart; k < editedRowStop; k++)
                        {
                            int n = index[k];
                            if (stringData[n] == string.Empty)
                            {
                                stringData[n] = newValue;
                            }
                        }
                        break;
                    }
            }
            return true;
        }

        /// <summary>
        /// Callback from both editors: records undo, writes the value by column data type,
        /// recalculates when something changed, repaints, and reports a failed allocation with a
        /// localized message.
        /// </summary>
        private void ApplyValue(object sender, object oldValue, object newValue, int allocationMethod)
        {
            bool applied = true;
            // Nothing is applied until EditCell or EditPossibility has chosen a column and a
            // measure exists.
            if (editedColumn == null)
            {
                return;
            }
            if (currentMeasure == null)
            {
                return;
            }
            editedColumn.Space.DataSpace.DataChangedByUser = true;
            // The undo entry for the edited column and row range is added before any data is
            // written.
            AddUndo();
            switch (editedColumn.DataType)
            {
                case ColumnBase.ColumnType.type_Double:
                    {
                        // In percentage mode both values are divided by 100, so an entered 15 is
                        // stored as 0.15.
                        if (percentageMode)
                        {
                            oldValue = (doubleType)oldValue * (doubleType)0.01;
                        }
                        if (percentageMode)
                        {
                            newValue = (doubleType)newValue * (doubleType)0.01;
                        }
                        applied = ApplyDouble((doubleType)oldValue, (doubleType)newValue, allocationMethod, editedRowStart, editedRowStop, currentMeasure.Index);
                        // Parent-child columns pass the new values on to child rows only after the
                        // main write succeeded.
                        if (applied && editedColumn.IsParentChildCalculated)
                        {
                            ApplyForParentChild(allocationMethod, editedRowStart, editedRowStop, currentMeasure.Index);
                        }
                        break;
                    }
                case ColumnBase.ColumnType.type_Decimal:
                    {
                        if (percentageMode)
                        {
                            oldValue = (doubleType)oldValue * (doubleType)0.01;
                        }
                        if (percentageMode)
                        {
                            newValue = (doubleType)newValue * (doubleType)0.01;
                        }
                        applied = ApplyDecimal((doubleType)oldValue, (doubleType)newValue, allocationMethod, editedRowStart, editedRowStop, currentMeasure.Index);
                        if (applied && editedColumn.IsParentChildCalculated)
                        {
                            ApplyForParentChild(allocationMethod, editedRowStart, editedRowStop, currentMeasure.Index);
                        }
                        break;
                    }
                case ColumnBase.ColumnType.type_String:
                    applied = ApplyString((string)oldValue, (string)newValue, allocationMethod);
                    break;
            }
            // Recalculation runs only after a successful write; the repaint happens either way.
            if (applied)
            {
                CalculateAll();
            }
            Refresh();
            if (!applied)
            {
                MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "AllocationError"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "AllocTitle"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Drops any redo entries past the current position, keeps at most 8 entries by removing
        /// the oldest, and leaves the index just past the new entry.
        /// </summary>
        private void AddUndo()
        {
            if (dataManagerIndex < dataManager.Count)
            {
                dataManager.RemoveRange(dataManagerIndex, dataManager.Count - dataManagerIndex);
            }
            DataManager dm = new DataManager(editedColumn, editedRowStart, editedRowStop);
            if (dataManager.Count >= 8)
            {
                dataManager.RemoveAt(0);
            }
            dataManager.Add(dm);
            dataManagerIndex = dataManager.Count;
        }

        /// <summary>
        /// dataManagerIndex points just past the last applied edit; undo steps back and swaps that
        /// entry, then recalculates and repaints.
        /// </summary>
        private void DataUndo()
        {
            if (dataManagerIndex > 0)
            {
                dataManagerIndex--;
                dataManager[dataManagerIndex].Swap();
                CalculateAll();
                Refresh();
            }
        }

        /// <summary>
        /// Redo swaps the entry at the index and moves past it, so Swap serves both directions.
        /// </summary>
        private void DataRedo()
        {
            if (dataManagerIndex < dataManager.Count)
            {
                DataManager dm = dataManager[dataManagerIndex++];
                dm.Swap();
                CalculateAll();
                Refresh();
            }
        }

        /// <summary>
        /// Marks the data as changed, has the parent designer (if any) recalculate, and clears this
        /// control's cache so the next paint uses fresh values.
        /// </summary>
        private void CalculateAll()
        {
            dataChanged = true;
            CubeDesigner designer = Parent as CubeDesigner;
            if (designer != null)
            {
                designer.CalculateAll();
            }
            ClearCache();
        }
    }
}
