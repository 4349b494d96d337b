/*
 * Rebuilds the cube grid's layout from a CubeDocument: it restores and saves view state, filters
 * and sorts the measure's rows, and groups them into visible rows and columns under the document's
 * expand bits. The Document setter resets the control and calls ChangeMeasure, which copies saved
 * state in and calls Recalculate. Recalculate sorts, then builds vColumnScroll, hColumnScroll and
 * matrixScroll in that order, because each step reads arrays the one before it filled. Each row's
 * navigationTable entry holds expand bits: vertical levels at 1 << level and horizontal levels at
 * SECOND_DIM << level, and a cleared bit stops grouping from going below that level. NextHeader
 * and the drawing helpers then read these arrays to caption and paint the headers.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CyraVex.DataEngine;

namespace CyraVex.Controls.Cube {
    ///<summary>Cube</summary>
    public partial class Cube : Control, Renderer.Chart.IChartDataModel, Renderer.Chart.IChartLevelOrder {
        /// <summary>
        /// Performs the Measure Change event.
        /// </summary>
        private void ChangeMeasure() {
            // A saved expand table is used only when it has exactly one entry per loaded row.
            // Otherwise it is dropped and navigationTable starts as all zeros, which leaves every
            // level collapsed.
            if (cubeDocument.documentPlusTable != null && cubeDocument.documentPlusTable.Length != currentMeasure.LoadedRows) {
                // Document is damaged - fix it.
                cubeDocument.documentPlusTable = null;
            }
            navigationTable = (cubeDocument.documentPlusTable == null) ? new int[currentMeasure.LoadedRows] : cubeDocument.documentPlusTable;

            // View state is taken from the document here. Recalculate later replaces vScrollValue
            // and hScrollValue with values derived from the document's saved positions, and the
            // save* cursor fields are left for RestoreCursorPosition.
            vScrollValue = cubeDocument.vScrollValue;
            hScrollValue = cubeDocument.hScrollValue;
            showMeasureInColumn = cubeDocument.PlaceMeasureInColumn;
            defaultHorizontalSize = cubeDocument.DefaultHorizontalSize;
            defaultVerticalSize = cubeDocument.DefaultVerticalSize;

            cursorVPosition = cubeDocument.cursorVPosition;
            cursorHPosition = cubeDocument.cursorHPosition;
            saveHCursorRaw = cubeDocument.saveHCursorRaw;
            saveHCursorLevel = cubeDocument.saveHCursorLevel;
            saveHCursorModulo = cubeDocument.saveHCursorModulo;
            saveVCursorRaw = cubeDocument.saveVCursorRaw;
            saveVCursorLevel = cubeDocument.saveVCursorLevel;
            saveVCursorModulo = cubeDocument.saveVCursorModulo;

            CalculateDefaults();

            // vUniqueScroll maps a row id to the visible row that holds it, and verticalIndex
            // receives the row order sorted by the row-header columns. Both are sized to
            // LoadedRows.
            vUniqueScroll = new int[currentMeasure.LoadedRows];
            verticalIndex = new int[currentMeasure.LoadedRows];

            // Measures repeat along the axis they are placed on and count as 1 on the other axis.
            // Both counts are kept at least 1 because scroll values are divided and taken modulo
            // by them.
            measureCountHoriz = showMeasureInColumn? measureCount: 1;
            if(measureCountHoriz <= 0) measureCountHoriz = 1;
            measureCountVert = showMeasureInColumn? 1: measureCount;
            if(measureCountVert <= 0) measureCountVert = 1;

            cubeEditor.cmbColumns.Items.Clear();
            // Passing the document's full level counts as limits keeps every saved expand bit.
            // dataChanged decides whether the filter is reapplied, and it is reset once that has
            // happened.
            Recalculate(cubeDocument.horizontalCount, cubeDocument.verticalCount, dataChanged);
            dataChanged = false;
            // Runs only after Recalculate has rebuilt the scroll arrays.
            RestoreCursorPosition();
            IsChartIncorrect = true;
        }
        /// <summary>
        /// Save document.
        /// </summary>
        internal void SaveCubeSettings() {
            if(cubeDocument != null) {
                cubeDocument.DefaultHorizontalSize = defaultHorizontalSize;
                cubeDocument.DefaultVerticalSize = defaultVerticalSize;
                cubeDocument.documentPlusTable = navigationTable;
                cubeDocument.vScrollValue = vScrollValue;
                cubeDocument.hScrollValue = hScrollValue;
                cubeDocument.PlaceMeasureInColumn = showMeasureInColumn;

                // Scroll values interleave rows and measures: row = value / measureCountVert and
                // measure = value % measureCountVert. For example, with 3 measures per row,
                // vScrollValue 7 is row 2, measure 1.
                cubeDocument.vMeasurePosition = vScrollValue % measureCountVert;
                // CorrectSummaryPosition(row + 1) first steps back to the row itself, then further
                // back past summary entries, so vPosition holds the id of the nearest data row at
                // or above the top row. An id outside the loaded rows is stored as -1, which
                // Recalculate replaces with the first sorted row.
                cubeDocument.vPosition = vColumnScroll[CorrectSummaryPosition(vScrollValue / measureCountVert + 1)];
                if(cubeDocument.vPosition >= currentMeasure.LoadedRows) {
                    cubeDocument.vPosition = -1;
                }
                cubeDocument.hMeasurePosition = hScrollValue % measureCountHoriz;
                // hColumnScroll holds start offsets into Index, so Index turns the first offset of
                // the top-left column into a row id. With no Index the position is 0.
                cubeDocument.hPosition = currentMeasure.Index == null? 0: currentMeasure.Index[hColumnScroll[hScrollValue / measureCountHoriz]];

                cubeDocument.cursorHPosition = cursorHPosition;
                cubeDocument.cursorVPosition = cursorVPosition;

                // The six save* fields are copied only after PrepareCursorToRestore, so the
                // document receives whatever values that call leaves in them.
                PrepareCursorToRestore();

                cubeDocument.saveHCursorRaw = saveHCursorRaw;
                cubeDocument.saveHCursorLevel = saveHCursorLevel;
                cubeDocument.saveHCursorModulo = saveHCursorModulo;
                cubeDocument.saveVCursorRaw = saveVCursorRaw;
                cubeDocument.saveVCursorLevel = saveVCursorLevel;
                cubeDocument.saveVCursorModulo = saveVCursorModulo;
            }
        }

        /// <summary>
        /// Cube position and state.
        /// </summary>
        public CubeDocument Document {
            get {
                return cubeDocument;
            }
            set {
                // All measure-related state is cleared before the null and zero-measure checks.
                // Assigning null or a document with no measures therefore leaves the control with
                // no document and no measure.
                cubeDocument = null;
                currentMeasure = null;
                numericMeasureCount = 0;
                numericMeasureColumn = null;
                editedColumn = null;
                dataManagerIndex = 0;
                dataManager.Clear();
                cubeEditor.cmbColumns.Items.Clear();
                for(int i = 0; i < contextColumn.Length; i++) {
                    contextColumn[i] = null;
                }
                if(value == null) {
                    return;
                }
                if(value.measureCount == 0) {
                    return;
                }
                contextData.Items[7].Tag = 0;
                cubeDocument = value;
                currentMeasure = value.Measure;
                ChangeMeasure();
            }
        }
        #region Recalculate
        /// <summary>
        /// Clear cache of numeric columns.
        /// </summary>
        private void ClearCache() {
            // Runs at the start of each Recalculate, before filtering and sorting.
            for(int i = 0; i < currentMeasure.LoadedColumns; i++) {
                ColumnBase column = currentMeasure.Columns[i];
                if(column.DataType == ColumnBase.ColumnType.type_Double || column.DataType == ColumnBase.ColumnType.type_Decimal) {
                    column.ClearCache();
                }
            }
        }
        /// <summary>
        /// Recalculate measures
        /// </summary>
        private void RecalculateMeasures() {
            // The array is reallocated only when it is too small, so it can be longer than
            // measureCount. Entries past measureCount are left over from earlier calls.
            if(measureHierarchy == null || measureHierarchy.Length < cubeDocument.measureCount) {
                measureHierarchy = new int[cubeDocument.measureCount];
            }
            measureCount = 0;
            hasHierarchy = 0;
            measureHierarchyDepth = 0;
            int thisLevel = 0;
            // Measures are visited in document order, and one is visible when its Level is not
            // deeper than thisLevel. An expanded measure (ExpandState -1) lets the next level
            // through; any other state holds thisLevel at its own level and hides its children.
            // For example, levels 0 (expanded), 1 (collapsed), 2, 1 (leaf) give three visible
            // measures, skip the level-2 child, and give a depth of 1.
            for(int i = 0; i < cubeDocument.measureCount; i++) {
                int column = cubeDocument.measureColumn[i];
                CubeColumn cubeColumn = cubeDocument.cubeColumn[column];
                if(cubeColumn.Level <= thisLevel) {
                    measureHierarchy[measureCount] = column;
                    measureCount++;
                    if(cubeColumn.ExpandState != 0) {
                        hasHierarchy = 1;
                    }
                    thisLevel = (cubeColumn.ExpandState == -1)? cubeColumn.Level + 1: cubeColumn.Level;
                    if(thisLevel > measureHierarchyDepth) {
                        measureHierarchyDepth = thisLevel;
                    }
                }
            }
            measureCountHoriz = showMeasureInColumn? measureCount: 1;
            measureCountVert = showMeasureInColumn ? 1 : measureCount;
        }
        /// <summary>
        /// Recalculate after source position or position change.
        /// </summary>
        internal void Recalculate(int horizontalLimits, int verticalLimits, bool applyFilter) {
            ClearCache();
            // First we clear navigation links with states above than limits.
            int mask = 0;
            int index = horizontalLimits;
            if(cubeDocument.horizontalCount - 2 < index) index = cubeDocument.horizontalCount - 2;
            for(int i = 0; i <= index; i++) {
                mask |= SECOND_DIM << i;
            }
            index = verticalLimits;
            if(cubeDocument.verticalCount - 2 < index) index = cubeDocument.verticalCount - 2;
            for(int i = 0; i <= index; i++) {
                mask |= 1 << i;
            }
            for(int i = 0; i < currentMeasure.LoadedRows; i++) {
                navigationTable[i] &= mask;
            }
            // The saved top-left positions are read before filtering and sorting change the
            // layout. They are used below to scroll back to the same rows.
            int replaceV = cubeDocument.vMeasurePosition;
            int offsetV = cubeDocument.vPosition;
            int replaceH = cubeDocument.hMeasurePosition;
            int offsetH = cubeDocument.hPosition;

            if(applyFilter) {
                cubeDocument.Data.ApplyFilter();
            }
            cubeDocument.SetFilterStates();
            // With no enabled rows, both scrolls are zeroed and the method returns before any
            // layout array is rebuilt. Minimum is set before Value because a ScrollBar rejects a
            // Value outside its Minimum..Maximum range.
            if(currentMeasure.EnabledRows <= 0) {
                vScrollCount = 0;
                vScroll.Minimum = 0;
                vScrollValue = 0;
                vScroll.Value = 0;
                hScrollCount = 0;
                hScroll.Minimum = 0;
                hScrollValue = 0;
                hScroll.Value = 0;
                SetScrolls();
                return;
            }

            cubeDocument.ComputeActiveColumns();

            RecalculateMeasures();
            // A saved measure offset beyond the new measure count falls back to the first measure.
            if(replaceV >= measureCountVert) {
                replaceV = 0;
            }
            if(replaceH >= measureCountHoriz) {
                replaceH = 0;
            }

            selectedQueueLevel = -1;
            selectedQueue.Clear();

            // Maximum and Minimum are raised to at least 0 before Value is set to 0, which keeps
            // the value inside the ScrollBar's allowed range.
            vScrollValue = 0;
            if(vScroll.Maximum < 0) vScroll.Maximum = 0;
            if(vScroll.Minimum < 0) vScroll.Minimum = 0;
            vScroll.Value = 0;
            hScrollValue = 0;
            if(hScroll.Maximum < 0) hScroll.Maximum = 0;
            if(hScroll.Minimum < 0) hScroll.Minimum = 0;
            hScroll.Value = 0;

            // Both sorts below share the order from CreateOrder. verticalIndex is sorted from
            // offset verticalCount of that order, and Index from offset 0.
            cubeDocument.commonColumn = cubeDocument.CreateOrder();

            // The order of these calls matters. CreateVerticalScroll reads verticalIndex and fills
            // vUniqueScroll, which CreateMatrixScroll later uses to place each row.
            // CreateHorizontalScroll groups the freshly sorted Index.
            SortVerticalIndex(-1);
            CreateVerticalScroll();

            currentMeasure.Sort(cubeDocument.commonColumn, 0, 0, currentMeasure.EnabledRows - 1, navigationTable, cubeDocument.verticalCount);
            CreateHorizontalScroll();
            SetScrolls();

            #region Restore cursor position.
            // Saved positions outside the table, including the -1 written by SaveCubeSettings,
            // fall back to the first row in sorted order.
            if(offsetV < 0 || offsetV >= navigationTable.Length) {
                offsetV = currentMeasure.Index[0];
            }
            if(offsetH < 0 || offsetH >= navigationTable.Length) {
                offsetH = currentMeasure.Index[0];
            }

            if(horizontalLimits >= 0) {
                // Restore first vScrollValue;
                int count = 0;
                // The bits from 16 up are counted up to the highest set one, which gives how many
                // levels the saved row was opened to, capped at horizontalLimits. The context
                // columns for levels 0..count are then loaded for FindRow. For example, bits 0b101
                // give count 3, and a limit of 1 cuts it to 1, which loads levels 0 and 1.
                mask = navigationTable[offsetV] >> 16;
                while(mask != 0) {
                    count++;
                    mask >>= 1;
                }
                if(count > horizontalLimits) {
                    count = horizontalLimits;
                }
                for(int i = 0; i <= count; i++) {
                    contextType[i] = (contextColumn[i] = cubeDocument.cubeColumn[cubeDocument.horizontalColumn[i]].Column).DataType;
                }
                // The visible row that is found is scaled by measureCountVert, and the saved
                // measure offset is added to rebuild the interleaved scroll value. A negative
                // limit skips the search and leaves only the measure offset.
                vScrollValue = FindRow(offsetV, count) * measureCountVert;
            }
            vScrollValue += replaceV;
            vScroll.Value = vScrollValue;
            if(verticalLimits >= 0) {
                // Restore first hScrollValue;
                int count = 0;
                // Same steps for columns: the vertical expand bits selected by MASK_SECOND_DIM are
                // counted and FindColumn does the search.
                mask = navigationTable[offsetH] & MASK_SECOND_DIM;
                while(mask != 0) {
                    count++;
                    mask >>= 1;
                }
                if(count > verticalLimits) {
                    count = verticalLimits;
                }
                for(int i = 0; i <= count; i++) {
                    contextType[i] = (contextColumn[i] = cubeDocument.cubeColumn[cubeDocument.verticalColumn[i]].Column).DataType;
                }
                hScrollValue = FindColumn(offsetH, count) * measureCountHoriz;
            }
            hScrollValue += replaceH;
            hScroll.Value = hScrollValue;
            #endregion
            // For large grids CreateMatrixScroll centres its column window on hScrollValue, so it
            // must run after that value is final.
            CreateMatrixScroll();

            ComputeFold();
            cubeDocument.CalculateHighlights(maximalHorizontal, maximalVertical);
        }

        private void SortVerticalIndex(int findElement) {
            // With a negative argument, Index is copied into verticalIndex and all enabled rows
            // are sorted. verticalIndex is installed as the measure's Index only for the Sort
            // call, so Index keeps its own order. With a visible row number, only the first run of
            // rows that vUniqueScroll assigns to that row is sorted; if no entry matches, nothing
            // is sorted.
            if(findElement < 0) {
                int[] temp = currentMeasure.Index;
                for(int i = 0; i < currentMeasure.LoadedRows; i++) {
                    verticalIndex[i] = temp[i];
                }
                currentMeasure.Index = verticalIndex;
                currentMeasure.Sort(cubeDocument.commonColumn, cubeDocument.verticalCount, 0, currentMeasure.EnabledRows - 1, navigationTable, cubeDocument.verticalCount);
                currentMeasure.Index = temp;
                return;
            }

            for(int i = 0; i < currentMeasure.EnabledRows; i++) {
                if(vUniqueScroll[verticalIndex[i]] == findElement) {
                    for(int j = i + 1, n = currentMeasure.EnabledRows - 1; j <= n; j++) {
                        if(findElement != vUniqueScroll[verticalIndex[j]] || j == n) {
                            int[] last = currentMeasure.Index;
                            currentMeasure.Index = verticalIndex;
                            // When the block reaches the last row and j itself belongs to the block,
                            // the inclusive end is j. Otherwise the end is j-1. A block
                            // starting on the last row is never sorted, because the inner loop
                            // does not run.
                            currentMeasure.Sort(cubeDocument.commonColumn, cubeDocument.verticalCount, i, j - (findElement == vUniqueScroll[verticalIndex[j]] ? 0 : 1), navigationTable, cubeDocument.verticalCount);
                            currentMeasure.Index = last;
                            return;
                        }
                    }
                }
            }
        }

        private void AddSummary(int level) {
            // Each set bit of FooterAggregation appends one summary entry to vColumnScroll. The
            // code rises by one for every bit examined, set or not, so NextHeader can use its low
            // byte to pick the aggregate function name. The level is folded in as a multiple of
            // -1024. For example, bits 0b101 append two codes that differ by 2. The array doubles
            // when it is full.
            level = level * -(0x100 * 4) - DEFAULT_SCROLL_SIZE;
            for(int agregationBits = cubeDocument.FooterAggregation; agregationBits != 0; agregationBits >>= 1) {
                if((agregationBits & 0x01) == 0x01) {
                    if(vColumnScroll.Length <= vScrollCount) {
                        int[] temp = new int[vColumnScroll.Length * 2];
                        vColumnScroll.CopyTo(temp, 0);
                        vColumnScroll = temp;
                    }
                    vColumnScroll[vScrollCount++] = level;
                }
                level++;
            }
        }

        private void CreateSummary() {
            for(int i = 0; i < vScrollCount; i++) {
                // Negative entries are summaries. For each one, the level is recovered from the
                // code and the nearest earlier data row becomes the reference. The scan then walks
                // back while earlier data rows match the reference on every level 0..level. It
                // skips summary entries with lower codes and stops at one whose code is not below
                // this code minus MAX_ROWS_COLUMNS.
                if(vColumnScroll[i] < 0) {
                    int level = (vColumnScroll[i] - MAX_ROWS_COLUMNS) / (-(0x100 * 4)) - 1;
                    for(int j = 0; j <= level; j++) {
                        contextType[j] = (contextColumn[j] = cubeDocument.cubeColumn[cubeDocument.horizontalColumn[j]].Column).DataType;
                    }
                    int source = i - 1;
                    int original = vColumnScroll[source--];
                    while(original < 0) {
                        original = vColumnScroll[source--];
                    }
                    while(source >= 0) {
                        int current = vColumnScroll[source];
                        if(current < 0) {
                            if(current >= vColumnScroll[i] - MAX_ROWS_COLUMNS) break;
                            source--;
                            continue;
                        }
                        // Inside the switch, continue moves to the next level without counting.
                        // count therefore reaches level + 1 only when all levels 0..level match,
                        // and a column of any other type never matches, which ends the group.
                        int count = 0;
                        for(int j = 0; j <= level; j++) {
                            switch(contextType[j]) {
                                case ColumnBase.ColumnType.type_Int32:
                                    if(contextColumn[j].integerData[current] != contextColumn[j].integerData[original]) continue;
                                    break;
                                case ColumnBase.ColumnType.type_String:
                                    if(contextColumn[j].stringData[current] != contextColumn[j].stringData[original]) continue;
                                    break;
                                case ColumnBase.ColumnType.type_Double:
                                    if(contextColumn[j].doubleData[current] != contextColumn[j].doubleData[original]) continue;
                                    break;
                                case ColumnBase.ColumnType.type_Decimal:
                                    if(contextColumn[j].decimalData[current] != contextColumn[j].decimalData[original]) continue;
                                    break;
                                default:
                                    continue;
                            }
                            count++;
                        }
                        if(count > level) {
                            source--;
                            continue;
                        }
                        break;
                    }
                    // After the increment, source points at the group's first entry. Each cell in
                    // the window stores the bitwise complement of that entry's offset, a negative
                    // value that still encodes it; for example, offset 5 is stored as -6.
                    int range = rightMatrixRange - leftMatrixRange;
                    source++;
                    for(int j = 0; j < range; j++) {
                        int offset = j * vScrollCount;
                        matrixScroll[offset + i] = ~matrixScroll[offset + source];
                    }
                }
            }
        }

        private int CorrectSummaryPosition(int position) {
            // Steps back one, then past any summary entries, to the nearest data row. For example,
            // position 4 with a summary entry at 3 returns 2.
            position--;
            while(vColumnScroll[position] < 0) {
                position--;
            }
            return position;
        }

        private void CreateVerticalScroll() {
            // Groups verticalIndex into visible rows. Each pass starts at the first ungrouped row,
            // records its id in vColumnScroll, and narrows the group level by level using the
            // row-header columns until it reaches a level whose expand bit is clear.
            // position[level] caches where the current run ends at each level, so a run that
            // reaches past start is reused as the limit instead of being scanned again.
            // GetSequence's result is used as the exclusive end of the run.
            for(int i = 0; i < cubeDocument.horizontalCount; i++) {
                contextColumn[i] = cubeDocument.cubeColumn[cubeDocument.horizontalColumn[i]].Column;
                position[i] = 0;
            }
            int count = currentMeasure.EnabledRows;
            int loadLevel = 0;
            vScrollCount = 0;
            maximalHorizontal = 0;
            bool indexing = cubeDocument.FooterAggregation > 0 && ControlType == 0;
            while(loadLevel < count) {
                if(vColumnScroll.Length <= vScrollCount) {
                    int[] temp = new int[vColumnScroll.Length * 2];
                    vColumnScroll.CopyTo(temp, 0);
                    vColumnScroll = temp;
                }
                int start = loadLevel;
                int index = verticalIndex[start];
                vColumnScroll[vScrollCount] = index;
                int bitRange = navigationTable[index];
                loadLevel = count;
                int levelTest = 0;
                for(int levelMask = SECOND_DIM; levelTest < cubeDocument.horizontalCount; levelMask <<= 1, levelTest++) {
                    if(position[levelTest] > start) {
                        loadLevel = position[levelTest];
                        continue;
                    }
                    loadLevel = position[levelTest] = contextColumn[levelTest].GetSequence(start, loadLevel - 1, verticalIndex);
                    // A cleared bit means this level is collapsed for the row, so the group ends
                    // with this level's run and deeper columns are not examined. levelTest is left
                    // at the deepest level reached, and maximalHorizontal tracks its maximum.
                    if((bitRange & levelMask) == 0) {
                        break;
                    }
                }
                if(levelTest > maximalHorizontal) {
                    maximalHorizontal = levelTest;
                }
                // Every row in the group maps to this visible row number. CreateMatrixScroll and
                // SortVerticalIndex look rows up through this mapping.
                for(int j = start; j < loadLevel; j++) {
                    vUniqueScroll[verticalIndex[j]] = vScrollCount;
                }
                vScrollCount++;
                // With footers enabled and ControlType 0, a summary is added for each level whose
                // run ends together with its parent's, innermost level first. A level-0 summary is
                // added after the final group.
                if(indexing) {
                    while(levelTest > 0 && position[levelTest - 1] == position[levelTest]) {
                        AddSummary(levelTest--);
                    }
                    if(levelTest == 0 && loadLevel == count) {
                        AddSummary(0);
                    }
                }
            }
            // The trailing 0 gives readers one valid entry past vScrollCount.
            if(vColumnScroll.Length <= vScrollCount) {
                int[] temp = new int[vColumnScroll.Length * 2];
                vColumnScroll.CopyTo(temp, 0);
                vColumnScroll = temp;
            }
            vColumnScroll[vScrollCount] = 0;
        }

        private void CreateHorizontalScroll() {
            // Groups the sorted Index into visible columns the same way as CreateVerticalScroll,
            // using the column-header columns and the expand bits at 1 << level. Unlike the row
            // list, hColumnScroll stores start offsets into Index. The trailing entry set to count
            // makes column c span hColumnScroll[c] up to hColumnScroll[c + 1]. With no
            // column-header levels, all rows form a single column.
            int count = currentMeasure.EnabledRows;
            maximalVertical = 0;
            if(cubeDocument.verticalCount > 0) {
                for(int i = 0; i < cubeDocument.verticalCount; i++) {
                    contextColumn[i] = cubeDocument.cubeColumn[cubeDocument.verticalColumn[i]].Column;
                    position[i] = 0;
                }
                int[] index = currentMeasure.Index;
                int loadLevel = 0;
                hScrollCount = 0;
                while(loadLevel < count) {
                    if(hColumnScroll.Length <= hScrollCount) {
                        int[] temp = new int[hColumnScroll.Length * 2];
                        hColumnScroll.CopyTo(temp, 0);
                        hColumnScroll = temp;
                    }
                    int start = hColumnScroll[hScrollCount++] = loadLevel;
                    int bitRange = navigationTable[index[start]];
                    loadLevel = count;
                    int levelTest = 0;
                    for(int levelMask = 1; levelTest < cubeDocument.verticalCount; levelMask <<= 1, levelTest++) {
                        if(position[levelTest] > start) {
                            loadLevel = position[levelTest];
                            continue;
                        }
                        loadLevel = position[levelTest] = contextColumn[levelTest].GetSequence(start, loadLevel - 1, index);
                        if((bitRange & levelMask) == 0) {
                            break;
                        }
                    }
                    if(levelTest > maximalVertical) {
                        maximalVertical = levelTest;
                    }
                }
                if(hColumnScroll.Length <= hScrollCount) {
                    int[] temp = new int[hColumnScroll.Length + 1];    // If 0 - no horizontal, so must be min size.
                    hColumnScroll.CopyTo(temp, 0);
                    hColumnScroll = temp;
                }
                maximalVertical++;  // Measures of last level are const.
            } else {
                hScrollCount = 1;
            }
            hColumnScroll[hScrollCount] = count;
            // Header height in rows is the column-header depth, plus two rows and one per measure
            // level when measures run along the columns. For example, maximalVertical 2 with a
            // measure depth of 1 gives 5 * rowSize.
            cubeOffsetY = (maximalVertical + (showMeasureInColumn? 2 + measureHierarchyDepth: 0)) * rowSize;
            SetHighliteFlag();
        }

        private void CreateMatrixScroll() {
            // Above 4,000,000 cells, only a window of MATRIX_SCROLL_SIZE columns on each side of
            // the current column is built. A window cut off at 0 is shifted right to keep its
            // width, then clipped at hScrollCount. The array is reallocated only when it is too
            // small.
            if(vScrollCount * hScrollCount > 4000000) {
                int currentHScroll = hScrollValue / measureCountHoriz;
                leftMatrixRange = currentHScroll - MATRIX_SCROLL_SIZE;
                rightMatrixRange = currentHScroll + MATRIX_SCROLL_SIZE;
                if(leftMatrixRange < 0) {
                    rightMatrixRange -= leftMatrixRange;
                    leftMatrixRange = 0;
                }
                if(rightMatrixRange > hScrollCount) {
                    rightMatrixRange = hScrollCount;
                }
            } else {
                leftMatrixRange = 0;
                rightMatrixRange = hScrollCount;
            }
            int size = rightMatrixRange - leftMatrixRange;
            if(matrixScroll == null || vScrollCount * size + 1 > matrixScroll.Length) {
                matrixScroll = new int[vScrollCount * size + 1];
            }
            // Context columns are loaded for levels 0..maximalHorizontal, the deepest level
            // CreateVerticalScroll reached.
            for(int i = maximalHorizontal; i >= 0; i--) {
                contextColumn[i] = cubeDocument.cubeColumn[cubeDocument.horizontalColumn[i]].Column;
            }
            int count = currentMeasure.EnabledRows;
            int[] index = currentMeasure.Index;
            // matrixScroll is laid out column by column. Entry location + vPos, with location =
            // column * vScrollCount, holds the Index offset where cell (column, vPos) starts, and
            // the next entry marks where it ends. For example, with 3 visible rows and a column
            // spanning offsets 0..5, where offsets 0-1 belong to visible row 1 and 2-4 to visible
            // row 2, the entries are 0, 0, 2 and the next column begins with 5.
            int location = 0;
            int horizontalScroll = leftMatrixRange;
            int start = hColumnScroll[horizontalScroll++];
            int i1;
            for(i1 = maximalHorizontal; i1 >= 0; i1--) {
                position[i1] = start;
            }
            int nextSegment = hColumnScroll[horizontalScroll];
            int vPos = 0;
            while(true) {
                // Visible rows up to the one that holds the current data row all start at this
                // offset. The earlier ones get empty ranges because they have no data in this
                // column.
                int farestVertical = vUniqueScroll[index[start]];
                for(; vPos <= farestVertical; vPos++) {
                    matrixScroll[vPos + vPos - vPos + location] = start;
                }
                int unique = start;
                int bits = navigationTable[index[start]];
                start = nextSegment;
                // The same level walk as in the grouping methods, bounded by the column's end,
                // finds where this visible row's run inside the column stops.
                for(int level = 0, bitRange = SECOND_DIM; level <= maximalHorizontal; bitRange <<= 1, level++) {
                    if(position[level] > unique) {
                        start = position[level];
                        continue;
                    }
                    start = position[level] = contextColumn[level].GetSequence(unique, start - 1, index);
                    if((bits & bitRange) == 0) {
                        break;
                    }
                }
                // At the column's end, the remaining visible rows get empty ranges. The walk stops
                // after the last data row or the last column of the window; otherwise it moves on
                // to the next column.
                if(start >= nextSegment) {
                    for(; vPos < vScrollCount; vPos++) {
                        matrixScroll[vPos + location] = start;
                    }
                    if(start >= count || horizontalScroll >= rightMatrixRange) {
                        break;
                    }
                    vPos = 0;
                    location += vScrollCount;
                    nextSegment = hColumnScroll[++horizontalScroll];
                }
            }
            // This final entry closes the last column and uses the extra slot allocated above.
            matrixScroll[vScrollCount + location] = start;
            rightMatrixRange = rightMatrixRange >= hScrollCount? hScrollCount: rightMatrixRange - MATRIX_VISIBLE_SIZE;
            // Summary cells are filled last because CreateSummary copies offsets from data cells
            // that must already be written.
            if(cubeDocument.FooterAggregation > 0) {
                CreateSummary();
            }
        }

        private void SortHorizontalForVerticalOrder() {
            // Within each column segment, the rows are split into runs of the first row-header
            // column. A run is re-sorted from offset verticalCount + 1 of the shared order only
            // when its first row has the level-0 horizontal expand bit set.
            ColumnBase first = cubeDocument.cubeColumn[cubeDocument.horizontalColumn[0]].Column;
            int[] index = currentMeasure.Index;
            int verticalArgsCount = cubeDocument.verticalCount + 1;
            for(int i = 0; i < hScrollCount; i++) {
                int bitIndex;
                int firstIndex = hColumnScroll[i];
                int lastWord = hColumnScroll[i + 1] - 1;
                do {
                    bitIndex = first.GetSequence(firstIndex, lastWord, index);
                    if((navigationTable[index[firstIndex]] & SECOND_DIM) != 0) {
                        currentMeasure.Sort(cubeDocument.commonColumn, verticalArgsCount, firstIndex, bitIndex - 1, navigationTable, verticalArgsCount);
                    }
                    firstIndex = bitIndex;
                } while(bitIndex <= lastWord);
            }
        }

        private int NextHeader(int position, int count, int[] table) {
            // Builds the captions for one row or column and returns flags for the levels whose
            // caption changed since the previous call. captionNextHeader and tempNextIntHeader
            // carry the last values and are shifted into captionHeader and tempIntHeader, so each
            // result depends on the call before it. A flag raised at a level is shifted left and
            // ORed in again at every later level, so deeper levels are reported along with it.
            int returnValue = 0;
            string temp;
            int secondaryTemp = 0;
            for(int i = 0; i < count; i++) {
                ColumnBase relatedColumn = cubeDocument.cubeColumn[table[i]].Column;
                captionHeader[i] = captionNextHeader[i];
                // A negative position is a summary code. Levels at or beyond position / -1024 show
                // the aggregate function name picked by the code's low byte; lower levels keep
                // their previous caption.
                if(position < 0) {
                    // Summary
                    if(i >= position / -(0x100 * 4)) {
                        tempIntHeader[i] = tempNextIntHeader[i];
                        tempNextIntHeader[i] = position;
                        temp = aggregateFunctions[position & 0xff];
                    } else {
                        temp = captionHeader[i];
                    }
                } else {
                    switch(relatedColumn.Type & ColumnBase.ColumnType.mask_Type) {
                        case ColumnBase.ColumnType.type_Int32:
                            // Dimension ids are compared with the previous id, and the caption is
                            // looked up in the DimensionSpace only when the id changes.
                            tempIntHeader[i] = tempNextIntHeader[i];
                            tempNextIntHeader[i] = relatedColumn.integerData[position];
                            if(tempNextIntHeader[i] != tempIntHeader[i]) {
                                temp = (relatedColumn.ReferenceSpace as DimensionSpace).Caption[tempNextIntHeader[i]];
                                secondaryTemp = bitFlag[i];
                            } else {
                                temp = captionHeader[i];
                            }
                            break;
                        case ColumnBase.ColumnType.type_String:
                            temp = relatedColumn.stringData[position];
                            if(relatedColumn.Dictionary != null) {
                                temp = relatedColumn.Dictionary.GetDescription(temp);
                            }
                            break;
                        default:
                            // For numeric values, NaN shows as "NULL" and date columns are
                            // formatted through contextDate. Other values use the dictionary
                            // description or the column's format. realValuesPrev raises the flag
                            // when the value changes even if the formatted text stays the same.
                            double realValue = ((relatedColumn.Type & ColumnBase.ColumnType.mask_Type) == ColumnBase.ColumnType.type_Double) ? (relatedColumn.doubleData[position].Value) : ((double)relatedColumn.decimalData[position]);
                            if(double.IsNaN(realValue)) {
                                temp = "NULL";
                            } else if(relatedColumn.ExternalType == ColumnBase.ExternalTypeEnum.typeDate) {
                                contextDate.DateTime = realValue;
                                temp = contextDate.ToString(cubeDocument.cubeColumn[table[i]].Format);
                            } else {
                                temp = (relatedColumn.Dictionary != null) ? (relatedColumn.Dictionary.GetDescription(realValue)) : (realValue.ToString(cubeDocument.cubeColumn[table[i]].Format));
                                if(realValue != realValuesPrev[i]) {
                                    secondaryTemp = bitFlag[i];
                                    realValuesPrev[i] = realValue;
                                }
                            }
                            break;
                    }
                }
                // A change in text also raises the flag, replacing any flag carried down from
                // upper levels for this level onward.
                if(captionNextHeader[i] != temp) {
                    captionNextHeader[i] = temp;
                    secondaryTemp = bitFlag[i];
                }
                returnValue |= secondaryTemp;
                secondaryTemp <<= 1;
            }
            return returnValue;
        }

        /// <summary>
        /// Get next visible cell header.
        /// </summary>
        /// <param name="position">absolute position in cells</param>
        /// <param name="place">0 - vertical, 1 - horizontal</param>
        /// <returns>cell's header</returns>
        public int NextHeader(int position, int place) {
            // Position 0 clears the carried captions and ids for the requested axis, so the first
            // header is compared against null captions and ids of -1.
            if(position == 0) {
                // Seance was changed => clear caption state.
                if(place == 0) {
                    for(int i = 0; i < cubeDocument.verticalCount; i++) {
                        captionNextHeader[i] = null;
                        tempNextIntHeader[i] = -1;
                    }
                } else {
                    for(int i = 0; i < cubeDocument.horizontalCount; i++) {
                        captionNextHeader[i] = null;
                        tempNextIntHeader[i] = -1;
                    }
                }
            }
            // Place 0 captions a column from the column-header levels, reading the first data row
            // of its hColumnScroll segment. Place 1 captions a row from vColumnScroll, whose entry
            // is either a row id or a summary code.
            if(place == 0) {
                return NextHeader(currentMeasure.Index[hColumnScroll[position]], cubeDocument.verticalCount, cubeDocument.verticalColumn);
            }
            return NextHeader(vColumnScroll[position], cubeDocument.horizontalCount, cubeDocument.horizontalColumn);
        }

        private void DrawCell(Graphics canvas, RectangleF rect, CubeColumn col, int isSelected, int isExpandable, bool isClosed, string text, StringFormat format, int textOffset) {
            // A selected cell records its extent: top and bottom while selectedQueueLevel is below
            // 32, left and right otherwise. Each brush is disposed right after filling.
            if(isSelected >= 0) {
                System.Drawing.Brush brush1 = new LinearGradientBrush(rect, selectedElement.FirstColor, selectedElement.SecondColor, LinearGradientMode.ForwardDiagonal);
                if(selectedQueueLevel < 32) {
                    selectionRangeStart[selectionCounter] = rect.Top;
                    selectionRangeStop[selectionCounter++] = rect.Bottom;
                } else {
                    selectionRangeStart[selectionCounter] = rect.Left;
                    selectionRangeStop[selectionCounter++] = rect.Right;
                }
                canvas.FillRectangle(brush1, rect);
                brush1.Dispose();
            } else {
                System.Drawing.Brush brush = new LinearGradientBrush(rect, col.FirstColor, col.SecondColor, LinearGradientMode.ForwardDiagonal);
                canvas.FillRectangle(brush, rect);
                brush.Dispose();
            }
            // When there is no text and editing is allowed, non-Int32 columns show save and edit
            // icons in the bottom-right corner.
            if(text == null && !ReadOnly) {
                ColumnBase column = col.Column;
                if(column.DataType != ColumnBase.ColumnType.type_Int32) {
                    if(column.CanSave) {
                        canvas.DrawImage(columnSaveImage, rect.Right - 16.0f, rect.Bottom - 16.0f);
                    }
                    if(!column.IsReadOnly) {
                        canvas.DrawImage(columnEditImage, rect.Right - 12.0f, rect.Bottom - 12.0f);
                    }
                }
            }
            // textOffset indents the content. An expandable cell then draws a plus when closed or
            // a minus when open, and moves the text past the icon. A negative isExpandable selects
            // the summary font, and with no text the column's own string is drawn.
            if(textOffset != 0) {
                rect.X += textOffset;
                rect.Width -= textOffset;
            }
            if(isExpandable > 0) {
                rect.Offset(2.0f, navigatorTextGap);
                if(isClosed) {
                    canvas.DrawImage(plusIcon, rect.Location);
                } else {
                    canvas.DrawImage(minusIcon, rect.Location);
                }
                rect.X += BMP_SIZE_GAP;
                rect.Width -= 17;
            } else {
                rect.Y += navigatorTextGap;
            }
            canvas.DrawString(text != null ? text : col.ToString(), (isExpandable < 0) ? summaryFont : headerFont, col.ForeBrush, rect, format);
        }

        private void DrawMeasureInHorizontalHeader(Graphics canvas, float left, float top, float bottom) {
            // When measures run down the rows, paints the measure header cells from top to bottom.
            // Drawing starts at the measure the vertical scroll value points into and wraps around
            // measureHierarchy. For example, with 3 measures and vScrollValue 7, drawing starts at
            // measure 1 and continues with 2, 0, 1.
            int measure = vScrollValue / measureCountVert;
            int measurePos = vScrollValue - measure * measureCountVert;
            tempRect.X = left;
            tempRect.Y = top;
            tempRect.Width = defaultVerticalSize - 1;
            tempRect.Height = rowInnerSize;
            while(tempRect.Y < bottom) {
                int mIndex = measureHierarchy[measurePos];
                CubeColumn cubeColumn = cubeDocument.cubeColumn[mIndex];
                int state = cubeColumn.ExpandState;
                // Leaves get no icon; other measures are expandable and shown closed when
                // ExpandState is 1. The indent is 16 per Level, plus one more level for leaves
                // whenever a hierarchy is visible, so a level-1 leaf is indented 32.
                DrawCell(canvas, tempRect, cubeColumn, CheckMeasureQueue(16, measurePos), (state == 0)? 0: 1, (state == 1),  null, headerVerticalFormat, (cubeColumn.Level + ((state == 0) ? hasHierarchy : 0)) << 4);
                tempRect.Y += rowSize;
                // tempRect.Y has already moved to the next row, so the filter icon lands near the
                // bottom-right corner of the cell just drawn.
                if(cubeColumn.FilterState > 0) {
                    canvas.DrawImage(popupCondition[cubeColumn.FilterState], tempRect.Right - 9.0f - 1, tempRect.Y - 9.0f - 1);
                }
                measurePos++;
                if(measurePos == measureCountVert) {
                    measurePos = 0;
                }
            }
        }

        private static int GetParentChildLevel(ColumnBase column, int element) {
            // Returns an indent of 16 per parent-child level of the element, so an element at
            // level 2 gives 32. It returns 0 when the column has no DimensionSpace or when the
            // element or its level is negative.
            DimensionSpace dimensionSpace = column.ReferenceSpace as DimensionSpace;
            if(dimensionSpace == null) {
                return 0;
            }
            if(element >= 0) {
                element = dimensionSpace.Level(element);
            }
            if(element >= 0) {
                return element << 4;
            }
            return 0;
        }
        #endregion
    }
}
