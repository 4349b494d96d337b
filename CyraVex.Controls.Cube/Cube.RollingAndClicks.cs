/*
 * Handles the grid's mouse input and the expanding and collapsing of dimension levels, which is
 * stored as bit flags per data row in navigationTable. OnMouseDown calls SetMousePosition to sort
 * a click into a region and then sends it to a header roll, HorizontalClick, VerticalClick,
 * MeasureClick or a cursor move. Expand clicks rewrite navigationTable through
 * SwitchTables/XorTables or RollSingleLevel, then rebuild the sort indexes and scroll maps, and
 * FindRow/FindColumn bring the view back to the clicked group. The contextColumn and contextType
 * arrays are shared scratch state: they must be loaded for dimensions 0..counter before XorTables,
 * FindRow, FindColumn or GetBeginningOfParent reads them. Each rebuild sits between
 * PrepareCursorToRestore and RestoreCursorPosition.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using CyraVex.DataEngine;
using CyraVex.Renderer.Chart;
using CyraVex.Rendering;

namespace CyraVex.Controls.Cube
{
    public partial class Cube : Control, IChartDataModel, IChartLevelOrder
    {
        #region OPERACJE NA TABELI POMOCNICZEJ
        /// <summary>
        /// Applies (flags &amp; andMask) | orMask to the navigationTable entry of every loaded row
        /// whose values in dimensions 0..dimensionCounter all equal those of row position. It
        /// returns how many of those rows lie in the enabled part of the current order.
        /// contextColumn must already hold the columns for those dimensions; only contextType is
        /// refreshed here.
        /// </summary>
        private int XorTables(int position, int dimensionCounter, int andMask, int orMask)
        {
            // ustawienie typów wymiarów
            for (int dimension = 0; dimension <= dimensionCounter; dimension++)
                contextType[dimension] = (DataEngine.ColumnBase.ColumnType)(((int)contextColumn[dimension].Type) & 3);

            // ustawienie poczatku  iteracji
            int dimisionalChange = 0; // liczba wymiarów w tym samym stanie
            // Maps a position in the current view order to a row reference, so rows are visited in
            // sorted order while writes go to the row itself.
            int[] currentIndex = currentMeasure.Index; // indeksy sortowania pomiarów w widoku
            // Only positions below this count add to the returned total; rows between EnabledRows
            // and LoadedRows still get their flags rewritten.
            int measureLoaded = currentMeasure.EnabledRows; // liczba załadowanych pomiarów w widoku

            // iteracja po wszystkich załadowanych pomiarach
            for (int measurePosition = 0; measurePosition < currentMeasure.LoadedRows; measurePosition++)
            {
                // ustawienie bezpośredniego mapowania pomiarów
                int measureReference = currentIndex[measurePosition];

                // Rises by one per equal dimension, so a full match ends at dimensionCounter + 1,
                // which is the test used below.
                int level = 0; // liczba dopasowanych wymiarów

                // iteracja we wszystkich wymiarach
                for (int dimension = 0; dimension <= dimensionCounter; dimension++)
                {
                    // ustawienie referencji do danych wymiarowych 
                    DataEngine.ColumnBase data = contextColumn[dimension];

                    // dodanie wymiaru jeżeli dane są takie same
                    switch (contextType[dimension])
                    {
                        // Each case uses continue to move on to the next dimension. Types are
                        // compared after the & 3 mask above.
                        case DataEngine.ColumnBase.ColumnType.type_Int32:
                            if (data.integerData[measureReference] == data.integerData[position])
                                level++;
                            continue;
                        case DataEngine.ColumnBase.ColumnType.type_String:
                            if (data.stringData[measureReference] == data.stringData[position])
                                level++;
                            continue;
                        case DataEngine.ColumnBase.ColumnType.type_Double:
                            if (data.doubleData[measureReference].Value == data.doubleData[position].Value)
                                level++;
                            continue;
                        case DataEngine.ColumnBase.ColumnType.type_Decimal:
                            if (data.decimalData[measureReference].Value == data.decimalData[position].Value)
                                level++;
                            continue;
                        // A dimension of any other type never adds to level, so when one is
                        // present no row can match and nothing is written.
                        default:
                            continue;
                    }
                }

                // zapis do tabeli nawigacji
                if (level > dimensionCounter)
                {
                    // With andMask -1 and orMask xor the bits are set; with andMask ~xor and
                    // orMask 0 they are cleared. For example, flags 0b0110 with xor 0b0100 become
                    // 0b0010 when clearing.
                    navigationTable[measureReference] = (navigationTable[measureReference] & andMask) | orMask;

                    // This count is the length of the group in view order. VerticalClick adds it
                    // to the group start to get the last position to re-sort.
                    if (measurePosition < measureLoaded)
                        dimisionalChange++;
                }
            }

            // zwrócenie liczby zmian dla aktulanego pomiaru
            return dimisionalChange;
        }

        /// <summary>
        /// Toggles the xor bits for the group that shares row position's values in dimensions
        /// 0..dimensionCounter. If the clicked row has none of the bits, they are set on the whole
        /// group; otherwise they are cleared. When Control alone is held, the mask is widened to
        /// the deeper levels. The loop starts at dimensionCounter and stops before dimension count
        /// - 2, with the horizontal count used when xor is at least SECOND_DIM. For xor 0b100,
        /// dimensionCounter 2 and a limit of 4, the mask goes to 0b1100 and then 0b11100. Returns
        /// the count from XorTables.
        /// </summary>
        private int SwitchTables(int position, int dimensionCounter, int xor)
        {
            // etatus wymiaru
            bool allIn = (navigationTable[position] & xor) == 0;

            // sprawdzenie czy skracać
            if (ModifierKeys == Keys.Control)
                for (int dimension = dimensionCounter, hardLimit = (xor >= SECOND_DIM ? cubeDocument.horizontalCount : cubeDocument.verticalCount) - 2; 
                    dimension < hardLimit; dimension++)
                    xor = xor | (xor << 1);

            // zwrócenie liczby zmian
            return XorTables(position, dimensionCounter, allIn ? -1 : ~xor, allIn ? xor : 0);
        }

        /// <summary>
        /// Sets or clears one navigation level on every loaded row, then rebuilds both axes and
        /// scrolls back to the group the cursor was on. With singleLevel, level is a bit mask that
        /// rollAction sets or clears. Otherwise, bit 0 of level picks which half of the flags is
        /// replaced, and the remaining bits are the new value. Positions and flags at the current
        /// scroll are captured before the table is changed, because the rebuild resets both scrolls
        /// to zero.
        /// </summary>
        internal void RollSingleLevel(int level, bool rollAction, bool singleLevel)
        {
            // pobranie obecnej dominanty
            int maxVert = maximalHorizontal;
            // The names are crossed: vertical scroll rows are matched on horizontalColumn
            // dimensions below, so the vertical side takes maximalHorizontal and the horizontal
            // side takes maximalVertical.
            int maxHoriz = maximalVertical;
            ClearCache();

            // pobranie obecnej pozycji kursora
            int measureVert = vScrollValue % measureCountVert;
            // Without any vertical dimension (maxVert below 0), row 0 is used as the reference.
            // Otherwise the scroll row index is passed through CorrectSummaryPosition before
            // vColumnScroll gives the row.
            int contextVert = maxVert >= 0 ? vColumnScroll[CorrectSummaryPosition((vScrollValue / measureCountVert) + 1)] : 0;
            // The shift keeps only the bits above the lowest 16 of the reference row's flags.
            // Their highest set bit later decides how many dimensions FindRow must match.
            int levelVert = navigationTable[contextVert] >> 16;
            int measureHoriz = hScrollValue % measureCountHoriz;
            int contextHoriz = maxHoriz >= 0 ? currentMeasure.Index[hColumnScroll[(hScrollValue / measureCountHoriz)]] : 0;
            // The horizontal context reads the MASK_SECOND_DIM part of the flags, which is the
            // part the vertical axis counts in VerticalClick.
            int levelHoriz = navigationTable[contextHoriz] & MASK_SECOND_DIM;

            // modyfikacja tablicy nawigacji 
            PrepareCursorToRestore();
            // Writes go straight to navigationTable by loop position over LoadedRows, not through
            // currentMeasure.Index.
            if (singleLevel)
            {
                // modyfikacja nawigacji tylko w konkretnym etapie
                if (rollAction)
                {
                    // dodanie nawigacji
                    for (int measurePosition = 0; measurePosition < currentMeasure.LoadedRows; measurePosition++)
                        navigationTable[measurePosition] |= level;
                }
                else
                {
                    // pomiejszenie nawigacji
                    level = ~level;
                    // The mask is inverted so that the &= below clears exactly the requested bits
                    // and keeps all others.
                    for (int measurePosition = 0; measurePosition < currentMeasure.LoadedRows; measurePosition++)
                        navigationTable[measurePosition] &= level;
                }
            }
            else
            {
                // For example, level 15 has bit 0 set, so the MASK_SECOND_DIM bits are cleared and
                // 7 is ORed in. Level 14 keeps only the MASK_SECOND_DIM bits and ORs in 7.
                int andMask = (level & 1) == 1 ? ~MASK_SECOND_DIM : MASK_SECOND_DIM;
                level >>= 1;
                for (int measurePosition = 0; measurePosition < currentMeasure.LoadedRows; measurePosition++)
                    navigationTable[measurePosition] = (navigationTable[measurePosition] & andMask) | level;
            }

            // korekcja liczby senzorów
            measureCountHoriz = showMeasureInColumn ? measureCount : 1;
            // The per-group measure counts are recomputed. A saved measure offset that no longer
            // fits in its group falls back to 0.
            measureCountVert = showMeasureInColumn ? 1 : measureCount;
            if (measureVert >= measureCountVert)
                measureVert = 0;
            if (measureHoriz >= measureCountHoriz)
                measureHoriz = 0;

            // reset kolejki zaznaczenia
            selectedQueueLevel = -1;
            // The queued selection points at scroll positions that the rebuild makes stale, so it
            // is emptied.
            selectedQueue.Clear();

            // adaptacja rowania do zmiany aktualnego etapu
            vScrollValue = 0;
            // Both scrolls start from zero while the indexes are rebuilt. The saved group and
            // measure offsets are added back after FindRow and FindColumn.
            vScroll.Value = 0;
            hScrollValue = 0;
            hScroll.Value = 0;

            // tworzenie skrolli i dostosowanie do aktualnej dominanty
            SortVerticalIndex(-1);
            CreateVerticalScroll();

            // The whole enabled range 0..EnabledRows-1 is re-sorted against the new navigation
            // flags before the horizontal scroll map is built from it.
            currentMeasure.Sort(cubeDocument.commonColumn, 0, 0, currentMeasure.EnabledRows - 1, navigationTable, cubeDocument.verticalCount);
            CreateHorizontalScroll();

            SetScrolls();

            // korekcja rowania jeżeli nastąpiła zmiana dominanty
            if (maxVert >= 0)
            {
                // counter becomes the bit length of levelVert, the position of its highest set bit
                // plus one. For example, 0b101 gives 3 and 0 gives 0.
                int counter = 0;
                for (; levelVert != 0; levelVert >>= 1)
                    counter++;
                // The cap keeps the dimension loop inside the visible dimensions, so it never
                // reads past maxVert.
                if (counter > maxVert)
                    counter = maxVert;
                // Loads the shared context arrays for dimensions 0..counter, which FindRow
                // compares on the next line.
                for (int dim = 0; dim <= counter; dim++)
                    contextType[dim] = (contextColumn[dim] = cubeDocument.cubeColumn[cubeDocument.horizontalColumn[dim]].Column).DataType;
                // The row found is a group index, so it is scaled by the rows each group takes.
                vScrollValue = FindRow(contextVert, counter) * measureCountVert;
            }
            // The measure offset within the group is added back, so the cursor stays on the same
            // measure row.
            vScrollValue += measureVert;
            vScroll.Value = vScrollValue;

            if (maxHoriz >= 0)
            {
                int counter = 0;
                for (; levelHoriz != 0; levelHoriz >>= 1)
                    counter++;
                if (counter > maxHoriz)
                    counter = maxHoriz;
                for (int dim = 0; dim <= counter; dim++)
                    contextType[dim] = (contextColumn[dim] = cubeDocument.cubeColumn[cubeDocument.verticalColumn[dim]].Column).DataType;
                // Same restore on the horizontal axis, matching verticalColumn dimensions through
                // FindColumn.
                hScrollValue = FindColumn(contextHoriz, counter) * measureCountHoriz;
            }
            hScrollValue += measureHoriz;
            hScroll.Value = hScrollValue;

            // korekcja widoku
            CreateMatrixScroll();
            // The matrix scroll and fold are rebuilt before the cursor is restored and the
            // highlights are recalculated for the new layout.
            ComputeFold();
            RestoreCursorPosition();
            cubeDocument.CalculateHighlights(maximalHorizontal, maximalVertical);
            this.Refresh();
        }

        /// <summary>
        /// Returns the vertical scroll row whose data row shares the longest prefix of dimensions
        /// 0..counter with row position. A row that matches every dimension is returned at once.
        /// contextColumn and contextType must be loaded for those dimensions first.
        /// </summary>
        private int FindRow(int position, int counter)
        {
            // zmienne wykorzystywane przez algorytm
            int maxMatches = 0;
            // If no row matches even the first dimension, scroll row 0 is returned.
            int bestPosition = 0;

            // przeglądanie wierszy
            for (int savedRow = 0; savedRow < vScrollCount; savedRow++)
            {
                // liczba dopasowań
                int matches = 0;
                // Rows with a negative vColumnScroll entry hold no row reference and are skipped.
                int virtualPosition = vColumnScroll[savedRow];

                // warunek załadowania
                if (virtualPosition >= 0)
                {
                    // ustawienie warunków iteracji
                    for (int dimension = 0; dimension <= counter; dimension++)
                        switch (contextType[dimension])
                        {
                            // On a mismatch, dimension is set to counter, so the loop increment
                            // ends the scan. matches therefore counts only leading equal
                            // dimensions. Types outside these cases add nothing but do not stop
                            // the scan.
                            case DataEngine.ColumnBase.ColumnType.type_Int32:
                                if (contextColumn[dimension].integerData[virtualPosition] == contextColumn[dimension].integerData[position])
                                    matches++;
                                else
                                    dimension = counter;
                                continue;
                            case DataEngine.ColumnBase.ColumnType.type_String:
                                if (contextColumn[dimension].stringData[virtualPosition] == contextColumn[dimension].stringData[position])
                                    matches++;
                                else
                                    dimension = counter;
                                continue;
                            case DataEngine.ColumnBase.ColumnType.type_Double:
                                if (contextColumn[dimension].doubleData[virtualPosition] == contextColumn[dimension].doubleData[position])
                                    matches++;
                                else
                                    dimension = counter;
                                continue;
                            case DataEngine.ColumnBase.ColumnType.type_Decimal:
                                if (contextColumn[dimension].decimalData[virtualPosition] == contextColumn[dimension].decimalData[position])
                                    matches++;
                                else
                                    dimension = counter;
                                continue;
                            default:
                                continue;
                        }

                    // wydajniejsza ewaluacja
                    if (matches > counter)
                        return savedRow;

                    // zapamiętanie najlepszego dopasowania
                    if (matches > maxMatches)
                    {
                        // The comparison is strict, so on ties the earliest row with the longest
                        // prefix wins. For example, with counter 1, if row 0 matches one dimension
                        // and row 3 matches both, row 3 is returned as soon as it is reached.
                        maxMatches = matches;
                        bestPosition = savedRow;
                    }
                }
            }

            // zwrócenie najlepszego dopasowania
            return bestPosition;
        }

        /// <summary>
        /// The horizontal twin of FindRow. It walks hScrollCount columns and reaches each row
        /// through hColumnScroll and then currentMeasure.Index. No entry is skipped.
        /// </summary>
        private int FindColumn(int position, int counter)
        {
            // korekcja parametrów wykonania
            int[] indexes = currentMeasure.Index;

            // zmienne wykorzystywane przez algorytm
            int maxMatches = 0;
            int bestPosition = 0;

            // przeglądanie kolumn
            for (int savedRow = 0; savedRow < hScrollCount; savedRow++)
            {
                // liczba dopasowań
                int matches = 0;

                // ustawienie warunków iteracji
                for (int dimension = 0; dimension <= counter; dimension++)
                    switch (contextType[dimension])
                    {
                        case DataEngine.ColumnBase.ColumnType.type_Int32:
                            // A column's row is hColumnScroll[savedRow] translated by the sort
                            // index, the same mapping VerticalClick uses.
                            if (contextColumn[dimension].integerData[indexes[hColumnScroll[savedRow]]] == contextColumn[dimension].integerData[position])
                                matches++;
                            else
                                dimension = counter;
                            continue;
                        case DataEngine.ColumnBase.ColumnType.type_String:
                            if (contextColumn[dimension].stringData[indexes[hColumnScroll[savedRow]]] == contextColumn[dimension].stringData[position])
                                matches++;
                            else
                                dimension = counter;
                            continue;
                        case DataEngine.ColumnBase.ColumnType.type_Double:
                            if (contextColumn[dimension].doubleData[indexes[hColumnScroll[savedRow]]] == contextColumn[dimension].doubleData[position])
                                matches++;
                            else
                                dimension = counter;
                            continue;
                        case DataEngine.ColumnBase.ColumnType.type_Decimal:
                            if (contextColumn[dimension].decimalData[indexes[hColumnScroll[savedRow]]] == contextColumn[dimension].decimalData[position])
                                matches++;
                            else
                                dimension = counter;
                            continue;
                        default:
                            continue;
                    }

                // wydajniejsza ewaluacja
                if (matches > counter)
                    return savedRow;

                // zapamiętanie najlepszego dopasowania
                if (matches > maxMatches)
                {
                    maxMatches = matches;
                    bestPosition = savedRow;
                }
            }

            // zwrócenie najlepszego dopasowania
            return bestPosition;
        }
        #endregion

        #region MYSZ
        /// <summary>
        /// Turns a pixel position into mouseRow, mouseColumn and mouseRegion. It returns false when
        /// the point is off the last usable row, below the data, or outside every column. mouseRow
        /// is relative to the first data row, so header rows get negative values. For example, with
        /// maximalVertical 2, no measure header band and y / rowSize = 1, mouseRow is -1.
        /// </summary>
        private bool SetMousePosition(int x, int y)
        {
            // ustawienie domyślnego regionu myszy
            mouseRegion = MouseRegion.mouseNothing;

            // sprawdzenie czy jest to chart
            if (ControlType > 0)
            {
                // ustawienie obszaru danych
                mouseRegion = MouseRegion.mouseData;
                // In chart mode every point counts as data, and no row or column is computed.
                return true;
            }

            // ustawienie pozycji myszy
            mouseRow = y / rowSize;

            // jeżeli wiersz nei istneiej zwolnij uchwyt
            if (mouseRow + 1 >= visibledRows)
                return false;

            // normalizacja pozycji 
            mouseRow -= maximalVertical + (showMeasureInColumn ? 2 + measureHierarchyDepth : 0);

            // jeżeli nie istnieje wiersz wyjdź
            if (mouseRow + vScrollValue >= vScrollCount * measureCountVert)
                return false;

            // sprawdzenie kolumny
            mouseColumn = 0;
            // Columns are half-open pixel ranges [columnPosition[i], columnPosition[i+1]), so
            // columnPosition must hold columnPositionCount + 1 edges.
            while (mouseColumn < columnPositionCount)
            {
                if (x >= columnPosition[mouseColumn] && x < columnPosition[mouseColumn + 1]) break;
                mouseColumn++;
            }

            // wyjdź z funkcji
            if (mouseColumn >= columnPositionCount)
                return false;

            // ustawienie pozycji
            if (showMeasureInColumn)
                mouseRegion = mouseRow < 0 && mouseRow >= -2 - measureHierarchyDepth && x >= cubeOffsetX ? MouseRegion.mouseMeasure : MouseRegion.mouseHeader;
            else
                mouseRegion = mouseColumn == maximalHorizontal + 1 ? MouseRegion.mouseMeasure : MouseRegion.mouseHeader;

            // sprawdzenie czy w headerze / dolnym
            if (mouseRegion == MouseRegion.mouseHeader)
            {
                // Negative rows split into the vertical-dimension header to the right of the
                // dimension columns and the corner header to the left. Data rows split into cells
                // and horizontal-dimension labels.
                if (mouseRow < 0)
                    mouseRegion = mouseColumn > maximalHorizontal ? MouseRegion.mouseVertical : MouseRegion.mouseHeader;
                else
                    mouseRegion = mouseColumn > maximalHorizontal ? MouseRegion.mouseData : MouseRegion.mouseHorizontal;
            }

            // poprawka na body
            if (mouseRegion == MouseRegion.mouseMeasure && !showMeasureInColumn && mouseRow < 0)
                mouseRegion = MouseRegion.mouseHeader;

            // zwróć wynik operacji
            return true;
        }

        /// <summary>
        /// Handles a click on a horizontal-dimension label. A left click on a visible expand bitmap
        /// toggles that level for the clicked group and rebuilds the view. Any other click moves
        /// the selection queue to the level the row actually shows at that column.
        /// </summary>
        private void HorizontalClick(int rowNumber, int columnNumber, MouseEventArgs e)
        {
            // pobranie danych przyłożenia pomiaru
            int value;
            DataEngine.ColumnBase data;
            int position;

            // sprawdzenie wszystkich kolumn
            for (int column = 0; column <= maximalHorizontal; column++)
                contextColumn[column] = cubeDocument.cubeColumn[cubeDocument.horizontalColumn[column]].Column;

            // sprawdzenie wymiarów
            value = navigationOnScreen[rowNumber];
            // The navigation bit for this column's level. A set bit in navigationOnScreen means
            // the bitmap is drawn for the row.
            int positionTable = SECOND_DIM << columnNumber;
            data = contextColumn[columnNumber];
            // The bitmap's x range starts at the column edge. For integer dimensions,
            // GetParentChildLevel moves it by an amount computed from the row's value.
            position = columnPosition[columnNumber];

            // sprawdzenie podpinania do parenta
            if (data.integerData != null)
            {
                // ustawienie pozycji wymiaru
                int pos = (rowNumber + vScrollValue) / measureCountVert;
                // vColumnScroll is indexed by group, so the screen row plus the scroll is divided
                // by the measure rows per group.
                int refPos = vColumnScroll[pos];

                if (refPos >= 0)
                    position += GetParentChildLevel(data, data.integerData[refPos]);
            }

            // sprawdzenie tabeli przełączania
            if (e.Button == MouseButtons.Left && (value & positionTable) > 0 && columnNumber + 1 < cubeDocument.horizontalCount && e.X >= position && e.X < position + BMP_SIZE + 4)
            {
                // pobranie pozycji w trybach summary
                int pos = (rowNumber + vScrollValue) / measureCountVert;
                // The same group index is recomputed here for the toggle path. A negative entry is
                // moved through CorrectSummaryPosition so that SwitchTables gets a real row.
                int refPos = vColumnScroll[pos];

                // przesunięcie pozycji w trybach summary
                if (refPos < 0)
                {
                    pos = CorrectSummaryPosition(pos);
                    refPos = vColumnScroll[pos];
                }

                // przygotowanie refresha
                PrepareCursorToRestore();

                // przełączenie tablic
                SwitchTables(refPos, columnNumber, positionTable);

                // wygenerowanie indeksów wiersza
                SortVerticalIndex(pos);
                // The vertical index is rebuilt starting from the clicked group, and the
                // horizontal order is rebuilt after it, since both depend on the new flags.
                CreateVerticalScroll();

                // wygenerowanie indeksów kolumn
                SortHorizontalForVerticalOrder();
                CreateHorizontalScroll();
                CreateMatrixScroll();
                SetScrolls();

                // restore pozycji kursora
                ComputeFold();
                // Only when the click was on the top visible row does the scroll jump to the row
                // found by FindRow, so the toggled group stays at the top.
                if (rowNumber == 0)
                {
                    vScrollValue = FindRow(refPos, columnNumber) * measureCountVert;
                    vScroll.Value = vScrollValue;
                }

                // restore pozycji kursora
                RestoreCursorPosition();
                cubeDocument.CalculateHighlights(maximalHorizontal, maximalVertical);
                Refresh();
                return;
            }
            else
            {
                // Converts to an absolute row, then to a group index through the in-place division
                // in the condition below.
                rowNumber = (rowNumber + vScrollValue);
                int rowId;

                // ustawienie mapowania wierszy
                if ((rowId = vColumnScroll[rowNumber /= measureCountVert]) < 0)
                {
                    // A negative entry holds a column limit as a multiple of -1024. For example,
                    // -2048 gives 2. Clicks left of that column are redirected through
                    // CorrectSummaryPosition; clicks at or right of it are clamped to the limit
                    // and skip the level walk.
                    int saveOffset = rowId / -1024;
                    if (columnNumber < saveOffset)
                        rowNumber = rowId = CorrectSummaryPosition(rowNumber);
                    else
                        columnNumber = saveOffset;
                }

                // jeżeli zwykły wiersz zmień pozycję nawigacji
                if (rowId >= 0)
                {
                    // Walks left from the clicked column until the row's flags are numerically at
                    // least that level's bit. For example, with columnNumber 2 and flags equal to
                    // SECOND_DIM, the test fails at SECOND_DIM << 1 and succeeds at SECOND_DIM,
                    // which gives column 1.
                    value = navigationTable[vColumnScroll[rowNumber]];
                    int andMask = SECOND_DIM << (columnNumber - 1);
                    while (columnNumber > 0)
                    {
                        if (value >= andMask) break;
                        columnNumber--;
                        andMask >>= 1;
                    }
                }

                // modyfikacja kolejki
                AddHorizontalToQueue(
                    columnNumber,
                    rowNumber,
                    (e.Button & MouseButtons.Right) == MouseButtons.Right
                    );
                // Only a repaint is needed, because the queue change does not touch the indexes.
                Refresh();
            }
        }

        /// <summary>
        /// Walks back from horizontal scroll position while the rows keep the same values in
        /// dimensions 0..level. It returns the hColumnScroll entry of the first position in that
        /// run, which is a value from the scroll map and not a scroll index. If the walk reaches
        /// the start, hColumnScroll[0] is returned. contextColumn must already be loaded.
        /// </summary>
        private int GetBeginningOfParent(int level, int position)
        {
            // ustawienie indeksów sortowania
            int[] sortColumn = currentMeasure.Index;

            // ustawienie tolerancji na typ pomiaru
            for (int measure = 0; measure <= level; measure++)
                contextType[measure] = contextColumn[measure].DataType;

            // tworzenie zmiennej dla wiersza
            long measureElement = sortColumn[hColumnScroll[position]];
            long otherMeasure;

            // przeglądanie turnel w celu znalezienia początku parenta
            for (position = position - 1; position >= 0; position--)
            {
                // A position belongs to the run only if all level + 1 dimensions match, and the
                // loop breaks on the first position that does not.
                int match = 0;
                otherMeasure = sortColumn[hColumnScroll[position]];

                // ustawienie warunków iteracji
                for (int measure = 0; measure <= level; measure++)
                    switch (contextType[measure])
                    {
                        case DataEngine.ColumnBase.ColumnType.type_Int32:
                            if (contextColumn[measure].integerData[otherMeasure] == contextColumn[measure].integerData[measureElement])
                                match++;
                            continue;
                        case DataEngine.ColumnBase.ColumnType.type_String:
                            if (contextColumn[measure].stringData[otherMeasure] == contextColumn[measure].stringData[measureElement])
                                match++;
                            continue;
                        // Only Int32 and String dimensions are compared here, so any other type
                        // makes the run end at the clicked position.
                        default:
                            continue;
                    }

                // wyjście jeżeli mamy różnice w wymiarach
                if (match <= level)
                    break;
            }

            // zwrócenie pozycji bez korekcji
            return hColumnScroll[position + 1];
        }

        /// <summary>
        /// Handles a click in the vertical-dimension header band. A left click on a drawn expand
        /// bitmap toggles that level for the clicked column's group and re-sorts only that group.
        /// Any other click queues the level the column actually shows.
        /// </summary>
        private void VerticalClick(int rowNumber, int columnNumber, MouseEventArgs e)
        {
            // ustawienie pozycji klocka
            int firstColumn = GetHorizontalIndex(e.X);
            // The two lookups differ only when the click is within BMP_SIZE + 2 pixels of a
            // column's left edge, which is where the bitmap is drawn.
            int secondColumn = GetHorizontalIndex(e.X - BMP_SIZE - 2);

            // położenie bitowe kliknięcia
            int level = e.Y / rowSize;
            // Each header row is one vertical level, so the row gives the bit to test and toggle.
            int position = (1 << level);

            if (e.Button == MouseButtons.Left && firstColumn != secondColumn && (navigationOnScreen[secondColumn] & position) > 0)
            {
                // przeindeksowanie wymiarów
                for (int column = 0; column <= level; column++)
                    contextColumn[column] = cubeDocument.cubeColumn[cubeDocument.verticalColumn[column]].Column;

                // sprawdzenie wymiarów
                int refposition = (hScrollValue + secondColumn - maximalHorizontal - (showMeasureInColumn ? 1 : 2)) / measureCountHoriz;
                // refposition, above, removes the dimension columns (plus one more when measures
                // are not in columns) and divides by measures per group. oldcontext keeps the map
                // value at the current scroll so the view can be placed again after re-sorting.
                int oldcontext = hColumnScroll[hScrollValue / measureCountHoriz];

                // przygotowanie refresha
                PrepareCursorToRestore();

                // zlokalizowanie na pierwszy pomiar turki
                int begin = GetBeginningOfParent(level, refposition);
                // The group runs from begin through begin + count - 1, where count is the number
                // of enabled rows SwitchTables rewrote.
                int end = begin + SwitchTables(currentMeasure.Index[hColumnScroll[refposition]], level, position) - 1;
                // Only the toggled group's range is re-sorted, so the rest of the horizontal order
                // stays unchanged.
                currentMeasure.Sort(cubeDocument.commonColumn, 0, begin, end, navigationTable, cubeDocument.verticalCount);

                // skrol poziomy
                CreateHorizontalScroll();
                SetScrolls();

                // martwy refresh fix
                for (refposition = 0; refposition < hScrollCount; refposition++)
                {
                    // Finds the first column whose map value is greater than the old one, and the
                    // scroll goes one column before it. For example, with oldcontext 40 and map
                    // entries 0, 10, 40 and 55, the loop stops at 3 and scrolls to column 2.
                    if (oldcontext < hColumnScroll[refposition])
                    {
                        break;
                    }
                }

                // reset skrolla
                hScrollValue = (refposition - 1) * measureCountHoriz + hScrollValue % measureCountHoriz;
                // The measure offset within the group is kept, by adding it to the new group
                // position.
                hScroll.Value = hScrollValue;

                CreateMatrixScroll();
                ComputeFold();

                // restore pozycji kursora
                RestoreCursorPosition();
                cubeDocument.CalculateHighlights(maximalHorizontal, maximalVertical);
                Refresh();
                return;
            }
            else
            {
                rowNumber = maximalHorizontal + 1;
                // Screen column to horizontal group index, using the same offset as the toggle
                // path.
                columnNumber = (hScrollValue + columnNumber - maximalHorizontal - (showMeasureInColumn ? 1 : 2)) / measureCountHoriz;
                // rowNumber now holds the row reference of that column.
                rowNumber = currentMeasure.Index[hColumnScroll[columnNumber]];

                // ustawienie pośredniego wymiaru
                int andMask = navigationTable[rowNumber] & MASK_SECOND_DIM;

                // The test starts at the bit one level above the clicked one and steps up until
                // the masked flags reach it. For example, at level 2 with masked flags 1, the test
                // against 2 fails and the one against 1 succeeds, so level 1 is queued.
                position >>= 1;
                while (level > 0)
                {
                    if (andMask >= position)
                        break;
                    level--;
                    position >>= 1;
                }

                // modyfikacja kolejki
                AddVerticalToQueue(
                    level,
                    rowNumber,
                    (e.Button & MouseButtons.Right) == MouseButtons.Right
                    );
                Refresh();
            }
        }

        /// <summary>
        /// Returns the position of findMe among the measures that are visible in hierarchy order.
        /// If findMe itself is hidden, it returns the last visible position before it; if nothing
        /// was visible, it returns 0.
        /// </summary>
        private int FindInnerColumn(CubeColumn findMe)
        {
            int content = -1;
            int expandLevel = 0;
            for (int measure = 0; measure < cubeDocument.measureCount; measure++)
            {
                // Measures are visited in measureColumn order, which is the order the hierarchy is
                // listed in.
                int position = (cubeDocument.measureColumn[measure]);
                // sprawdź kolumnę
                CubeColumn column = cubeDocument.cubeColumn[position];

                // towrzenie szukanego pomiaru
                if (column.Level <= expandLevel)
                {
                    content++;
                    // A measure is visible when its Level is at most expandLevel. An ExpandState
                    // of exactly -1 lets the next level show. For example, with levels 0
                    // (ExpandState -1), 1, 1 and 0 (ExpandState 1), each of the four is visible,
                    // but a level-1 measure after the last one would not be.
                    expandLevel = column.ExpandState == -1 ? column.Level + 1 : column.Level;
                }

                // sprawdzenie kolumny
                if (column == findMe)
                    break;
            }
            // content starts at -1, so a result below 0 means no visible measure was passed.
            return content >= 0 ? content : 0;
        }

        /// <summary>
        /// Handles a click on a measure label. A hand cursor with popupCondition set raises
        /// OnDimensionPopup for the measure. A click on the expand bitmap of a measure that has
        /// children flips its ExpandState, recomputes the measures and keeps the scroll and cursor
        /// on the same place. Any other click adds the measure to the selection queue.
        /// </summary>
        private void MeasureClick(int rowNumber, int columnNumber, MouseEventArgs e)
        {
            // sprawdzenie wciśnięcia hyperlink
            if (Cursor == Cursors.Hand)
            {
                // podniesienie kursora
                Cursor = Cursors.Default;

                // sprawdzenie koordynatów kontroów
                if (popupCondition != null)
                {
                    // The popup is anchored at the label's top-left in control coordinates and
                    // converted to screen coordinates when the event is raised.
                    System.Drawing.Point approximate = new System.Drawing.Point((int)cubeOffsetX, (int)(rowNumber * rowSize + cubeOffsetY - 1));
                    int rowContext = (vScrollValue + rowNumber) % measureCountVert;

                    // podmiana na dimensional header
                    if (showMeasureInColumn)
                    {
                        // With measures in columns, the measure index comes from the horizontal
                        // scroll and the anchor moves to the column header.
                        rowContext = (hScrollValue + (columnNumber - maximalHorizontal - 1)) % measureCountHoriz;
                        approximate = new System.Drawing.Point(columnPosition[columnNumber], (int)cubeOffsetY - 1); 
                    }

                    // generowanie eventu
                    if (OnDimensionPopup != null)
                        OnDimensionPopup(measureHierarchy[rowContext], PointToScreen(approximate));
                    // When the hand cursor was shown but popupCondition is null, control falls
                    // through to the normal click handling below.
                    return;
                }
            }

            // wyliczenie kolumny i wiersza
            int subColumn = e.X - columnPosition[columnNumber];
            if (showMeasureInColumn)
            {
                // wyliczenie referencji
                columnNumber = hScrollValue + (columnNumber - maximalHorizontal - 1);
                // The absolute column modulo the measures per group gives the index into
                // measureHierarchy.
                int horzColumn = columnNumber % measureCountHoriz;
                CubeColumn column = cubeDocument.cubeColumn[measureHierarchy[horzColumn]];

                // kliknięcie na BMP
                if (subColumn <= BMP_SIZE + 2 && column.ExpandState != 0)
                {
                    // pobranie sprawdzenie kolumny węża
                    CubeColumn selected = cursorVPosition >= 0 ? cubeDocument.cubeColumn[measureHierarchy[cursorVPosition % measureCountHoriz]] : null;

                    // expand status
                    column.ExpandState = -column.ExpandState;

                    int position = columnNumber;
                    // The position and the old group size are saved, because RecalculateMeasures
                    // changes measureCountHoriz.
                    int mod = measureCountHoriz;

                    // ustawienie Expand na DataSpace
                    RecalculateMeasures();
                    SetScrolls();

                    // ustawienie pozycji kursora
                    hScrollValue = position / mod * measureCountHoriz + position % mod - (position - hScrollValue);
                    // The line above keeps the clicked column at the same screen offset under the
                    // new group size. For example, position 7, old size 3, new size 5 and scroll 5
                    // give 2 * 5 + 1 - 2 = 9.
                    if (hScrollValue < 0)
                        hScrollValue = 0;
                    hScroll.Value = hScrollValue;

                    // zachowanie pozycji kursora
                    if (cursorVPosition >= 0)
                        cursorVPosition = (cursorVPosition / mod) * measureCountHoriz + FindInnerColumn(selected);

                    // reset pozycji  cubeOffsetY
                    cubeOffsetY = (maximalVertical + (showMeasureInColumn ? 2 + measureHierarchyDepth : 0)) * rowSize;
                }
                else
                {
                    // sortowanie
                    columnNumber = columnNumber % measureCountHoriz;
                    // Without a bitmap hit, the measure in the group is queued, with the right
                    // button passed as the flag.
                    AddMeasureToQueue(MINIMAL_SIZE, columnNumber, (e.Button & MouseButtons.Right) == MouseButtons.Right);
                }
            }
            else
            {
                // wyliczenie referencji
                int rowReference = (vScrollValue + rowNumber) % measureCountVert;
                // With measures in rows, the row's place in its group gives the measure.
                CubeColumn column = cubeDocument.cubeColumn[measureHierarchy[rowReference]];

                // kliknięcie na BMP
                if (column.ExpandState != 0 && subColumn <= column.Level * 16 + BMP_SIZE + 2)
                {
                    // pobranie sprawdzenie kolumny węża
                    CubeColumn selected = cursorHPosition >= 0 ? cubeDocument.cubeColumn[measureHierarchy[cursorHPosition % measureCountVert]] : null;

                    // expand status
                    column.ExpandState = -column.ExpandState;

                    // pobranie referencji
                    int position = vScrollValue + rowNumber;
                    // The same remap as the column case, with rowNumber as the screen offset to
                    // keep.
                    int mod = measureCountVert;

                    // ustawienie Expand na DataSpace
                    RecalculateMeasures();
                    SetScrolls();

                    // ustawienie pozycji kursora
                    vScrollValue = position / mod * measureCountVert + position % mod - rowNumber;
                    if (vScrollValue < 0)
                        vScrollValue = 0;
                    vScroll.Value = vScrollValue;

                    // zachowanie pozycji kursora
                    if (cursorHPosition >= 0)
                        cursorHPosition = (cursorHPosition / mod) * measureCountVert + FindInnerColumn(selected);
                }
                else
                {
                    // sortowanie
                    rowNumber = (vScrollValue + rowNumber) % measureCountVert;
                    // The row case passes 16 as the first argument where the column case passes
                    // MINIMAL_SIZE.
                    AddMeasureToQueue(16, rowNumber, (e.Button & MouseButtons.Right) == MouseButtons.Right);
                }
            }

            // odrysowanie kontrolki
            Refresh();
        }

        /// <summary>
        /// Shrinks or widens the horizontal dimension columns so the dimensions and the current
        /// measure column fit in visibleWidth. Each pass scales every column wider than
        /// MINIMAL_SIZE by one factor. If any column falls below MINIMAL_SIZE it is clamped and the
        /// pass repeats with the others. When no pass fits cleanly, the last dimension column
        /// absorbs the overflow.
        /// </summary>
        private void CorrectColumnsWidth()
        {
            // ustawienie dominanty danych
            int fixWidth;
            // The loop allows at most maximalHorizontal - 1 passes, so with one dimension or fewer
            // only the final correction runs.
            CubeColumn column;

            // ustawienie tolerancji pętli
            for (int i = 1; i < maximalHorizontal; i++)
            {
                // suma przedziału
                int sum = 0;

                // zliczenie kolumn
                for (int cubeColumn = 0; cubeColumn < maximalHorizontal; cubeColumn++)
                {
                    // sprawdzenie szerokości kolumny
                    int iWidth =
                        cubeDocument.cubeColumn[cubeDocument.horizontalColumn[cubeColumn]].Width;

                    // dodanie wyniku
                    if (iWidth > MINIMAL_SIZE)
                        sum += iWidth;
                }

                // early exit
                if (sum == 0) break;

                // ustawienie rozmiarów kolumn
                double viewScale =
                    (visibleWidth - cubeDocument.cubeColumn[measureHierarchy[hScrollValue % measureCountHoriz]].Width - (cubeOffsetX - sum)
                    ) / sum;

                // ustawienie kolumn
                bool needRepeat = false;
                // The factor is the space left after the measure column and the fixed-width parts
                // (cubeOffsetX - sum), divided by the width of the scalable columns.
                for (int cubeColumn = 0; cubeColumn < maximalHorizontal; cubeColumn++)
                {
                    // ustawienie kolumny
                    column = cubeDocument.cubeColumn[cubeDocument.horizontalColumn[cubeColumn]];

                    // sprawdzenie wybranej szerokości
                    if (column.Width > MINIMAL_SIZE)
                    {
                        // korekcja szerokości
                        column.Width = (int)(column.Width * viewScale);
                        // A clamped column is no longer above MINIMAL_SIZE, so the next pass
                        // leaves it out of both sum and scaling.
                        if (column.Width < MINIMAL_SIZE)
                        {
                            // kierunek powtórzenia iteracji
                            column.Width = MINIMAL_SIZE;
                            needRepeat = true;
                        }
                    }
                }

                // refresh danych do nowych wartości
                ComputeFold();

                // czy powtórzyć kalibrację
                if (!needRepeat)
                    return;
            }

            // korekcja ostatniej kolumny
            fixWidth = (int)cubeOffsetX -
                (visibleWidth - cubeDocument.cubeColumn[measureHierarchy[hScrollValue % measureCountHoriz]].Width) + 5;

            // sprawdzenie poprawionego szerokości
            column = cubeDocument.cubeColumn[cubeDocument.horizontalColumn[maximalHorizontal]];
            // fixWidth is the overflow plus 5 pixels. For example, cubeOffsetX 420, visibleWidth
            // 500 and measure width 100 give 420 - 400 + 5 = 25, so the last dimension column
            // loses 25, but never goes below MINIMAL_SIZE.
            column.Width -= fixWidth;
            if (column.Width < MINIMAL_SIZE)
                column.Width = MINIMAL_SIZE;

            // refresh danych do nowych wartości
            ComputeFold();
        }

        /// <summary>
        /// Sends a press to chart handling, the width-fit button, a resize start, or the region
        /// found by SetMousePosition. The order matters: the glass button is tested before the data
        /// check, and a pending resize is taken before any region logic.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // sprawdzenie inicjalizacji kontrolki
            if (cubeDocument == null)
                return;

            // sprawdzenie czy jest to chart
            if (ControlType > 0)
            {
                // wykonanie operacji chartu
                ChartMouseDown(e);
                // Chart mode bypasses focus, resize and region handling entirely.
                return;
            }

            // ustawienie focusu na kontrolkę
            if (!Focused)
                Focus();

            // ustawienie kliknięcia w okienko dedykowane pod minimalizację kolumn
            if (glassVisible && e.X + glassBitmap.Width >= visibleWidth)
            {
                // dostosoanie szerokości
                CorrectColumnsWidth();
                // The fit button sits at the right edge, one glass bitmap wide.
                Refresh();
                return;
            } 

            // sprawdzenie czy jakaś aktualizacja jest potrzebna
            if (currentMeasure == null || currentMeasure.EnabledRows <= 0)
                return;

            // sprawdzenie czy resize jest w prepare
            if (resizeMouseState == ResizeMouseState.PrepareResize)
            {
                // A resize armed earlier becomes active, and OnMouseUp applies the new width.
                resizeMouseState = ResizeMouseState.WithinResize;
                return;
            }

            // przypisanie myszy do obszaru kontrolki
            if (!SetMousePosition(e.X, e.Y))
                return;

            // ustawienie aktualnego kontekstu
            switch (mouseRegion)
            {
                // Corner header: the row right above the data holds the horizontal-dimension
                // icons, and the right edge of the corner holds the vertical-dimension icons. Any
                // other left click clears the queue and raises OnDesigner.
                case MouseRegion.mouseHeader:
                    // obsługa zmniejszania z bmp
                    if (e.Button == MouseButtons.Left)
                    {
                    // minimalizowanie kolumnu poziomej z headera
                        if (mouseRow == -1)
                        {
                            // subRow is the pixel offset in the column. Below 15 opens the popup,
                            // 15..27 rolls in and 28..42 rolls out. Rolling is allowed only when a
                            // deeper dimension exists.
                            int subRow = e.X - columnPosition[mouseColumn];
                            if (subRow < 15 && mouseColumn < cubeDocument.horizontalCount)
                            {
                                // generowanie eventu
                                if (OnDimensionPopup != null)
                                    OnDimensionPopup(cubeDocument.horizontalColumn[mouseColumn],
                                        PointToScreen(new System.Drawing.Point(columnPosition[mouseColumn], (int)cubeOffsetY)));
                                return;
                            }
                            else if (subRow >= 15 && subRow < 43 && mouseColumn + 1 < cubeDocument.horizontalCount)
                            {
                                bool action = subRow < 28;
                                // For example, on column 1 rolling in stores 2. Rolling out stores
                                // 1 when DefaultHorizontalRoll is nonzero, and stays 1 when it is
                                // 0.
                                cubeDocument.DefaultHorizontalRoll = mouseColumn + ((action) ? 1 : cubeDocument.DefaultHorizontalRoll == 0 ? -1 : 0);
                                // Sets or clears this level's bit on every loaded row, which
                                // expands or collapses the whole axis at that dimension.
                                RollSingleLevel(SECOND_DIM << mouseColumn, action, true);
                                return;
                            }
                        }

                        // minimalizowanie kolumny pionowej z headera
                        if (cubeOffsetX - BMP_SIZE * 3 - 4 < e.X)
                        {
                            // Converts back to an absolute screen row, which here is the vertical
                            // dimension index.
                            int subRow = maximalVertical + (showMeasureInColumn ? 2 + measureHierarchyDepth : 0) + mouseRow;
                            // The rightmost bitmap-wide strip opens the popup. The popup also
                            // accepts the last dimension, but rolling below needs a deeper one.
                            if (subRow < maximalVertical && subRow + 1 <= cubeDocument.verticalCount && e.X >= cubeOffsetX - BMP_SIZE - 2)
                            {
                                // generowanie eventu
                                if (OnDimensionPopup != null)
                                    OnDimensionPopup(cubeDocument.verticalColumn[subRow],
                                        PointToScreen(new System.Drawing.Point((int)cubeOffsetX, (int)(subRow * rowSize))));
                                return;
                            }
                            else if (subRow < maximalVertical && subRow + 1 < cubeDocument.verticalCount)
                            {
                                // The leftmost of the three strips rolls in and the middle one
                                // rolls out, with the same default-roll rule as the horizontal
                                // case.
                                bool action = cubeOffsetX - BMP_SIZE * 2 - 3 >= e.X;
                                cubeDocument.DefaultVerticalRoll = subRow + ((action) ? 1 : cubeDocument.DefaultVerticalRoll == 0 ? -1 : 0);
                                RollSingleLevel(1 << subRow, action, true);
                                return;
                            }
                        }

                        // restore kolejki
                        selectedQueueLevel = -1;
                        // Any other corner click drops the selection before the designer event is
                        // raised.
                        selectedQueue.Clear();
                        Refresh();

                        // wywołanie dialogu
                        if (OnDesigner != null)
                            OnDesigner();
                    }
                    break;
                case MouseRegion.mouseHorizontal:
                    {
                        HorizontalClick(mouseRow, mouseColumn, e);
                        break;
                    }
                case MouseRegion.mouseVertical:
                    {
                        VerticalClick(mouseRow, mouseColumn, e);
                        break;
                    }
                case MouseRegion.mouseMeasure:
                    {
                        MeasureClick(mouseRow, mouseColumn, e);
                        break;
                    }
                // A click on the cell that already holds the cursor opens the editor; any other
                // cell click moves the cursor there. Either way the selection queue is cleared.
                case MouseRegion.mouseData:
                    {
                        // restore kolejki
                        selectedQueueLevel = -1;
                        selectedQueue.Clear();

                        // wyliczenie pozycji edycji kursora
                        int iCursorPosV = mouseColumn - maximalHorizontal + hScrollValue
                            - (showMeasureInColumn ? 1 + 0 : 2);
                        int iCursorPosH = mouseRow + vScrollValue;
                        // Only a left click on the current cell edits, so a right click on it
                        // falls through to a cursor move.
                        if (iCursorPosV == cursorVPosition && iCursorPosH == cursorHPosition && e.Button == MouseButtons.Left)
                        {
                            // ustawienie edycji myszy
                            Capture = false;

                            // wywołanie okna edycji
                            EditCell('\xFFFF');
                            // Mouse capture is released before EditCell is called with '\xFFFF'.
                            break;
                        }

                        // restore pozycji kursora
                        cursorVPosition = iCursorPosV;
                        cursorHPosition = iCursorPosH;

                        // restore kursora
                        Refresh();
                        break;
                    }
            }
        }

        /// <summary>
        /// Finishes an active column resize, or on a right click shows the context menu for the
        /// region recorded by the last press. The early returns skip base.OnMouseUp.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // sprawdzenie czy jest to chart
            if (ControlType > 0)
            {
                // wykonanie operacji chartu
                ChartMouseUp(e);
                return;
            }

            // sprawdzenie czy resize ma koniec
            if (resizeMouseState == ResizeMouseState.WithinResize)
            {
                // Dimension columns map through horizontalColumn. The stored width is the drag
                // distance from resizeAbsolutePosition.
                if (resizeIndexCubeColumn <= maximalHorizontal)
                {
                    resizeIndexCubeColumn = cubeDocument.horizontalColumn[resizeIndexCubeColumn];
                    cubeDocument.cubeColumn[resizeIndexCubeColumn].Width = resizeActualPosition - resizeAbsolutePosition;
                }
                else if (showMeasureInColumn)
                {
                    // Screen column to measure index. For example, with 3 measures per group,
                    // scroll 4 and index maximalHorizontal + 3, (1 + 2) % 3 = 0.
                    resizeIndexCubeColumn = (hScrollValue % measureCountHoriz + resizeIndexCubeColumn - maximalHorizontal - 1) % measureCountHoriz;
                    resizeIndexCubeColumn = measureHierarchy[resizeIndexCubeColumn];
                    cubeDocument.cubeColumn[resizeIndexCubeColumn].Width = resizeActualPosition - resizeAbsolutePosition;
                }
                else
                    if (resizeIndexCubeColumn == maximalHorizontal + 1)
                        cubeDocument.DefaultVerticalSize = defaultVerticalSize = resizeActualPosition - resizeAbsolutePosition;
                    else
                        cubeDocument.DefaultHorizontalSize = defaultHorizontalSize = resizeActualPosition - resizeAbsolutePosition;

                // korekcja poprawy
                ComputeFold();
                // Resize state goes back to NoResize after ComputeFold has laid out the new width.
                resizeMouseState = ResizeMouseState.NoResize;

                // odrysowanie ponowne
                Refresh();
            }
            else
            {
                // ilość wierszy w kontrolce
                int mouseRow = e.Y / rowSize;

                // jeżeli wiersz nie istnieje wyjdź
                if (mouseRow + 1 >= visibledRows)
                    return;

                // normalizacja pozycji 
                mouseRow -= maximalVertical + (showMeasureInColumn ? 2 + measureHierarchyDepth : 0);

                // jeżeli nie istnieje wiersz wyjdź
                if (mouseRow + vScrollValue >= vScrollCount * measureCountVert)
                    return;

                // sprawdzenie wciśnięcia prawego klawisza myszy
                if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
                {
                    // wywołanie operacji sortowania wymiarów
                    switch (mouseRegion)
                    {
                        case MouseRegion.mouseVertical:
                        case MouseRegion.mouseHorizontal:
                            // Queue levels at or above VERT_HORIZ_SPLITER are vertical dimensions
                            // stored with that offset, and the others are horizontal.
                            if (selectedQueueLevel >= 0)
                            {
                                // ustawienie pozycji kliknięcia
                                int level = selectedQueueLevel;
                                int rowPos = -1;

                                // pobranie wymiaru żywego
                                if (level >= VERT_HORIZ_SPLITER)
                                {
                                    level -= VERT_HORIZ_SPLITER;
                                    rowPos = cubeDocument.verticalColumn[level];
                                }
                                else
                                    rowPos = cubeDocument.horizontalColumn[level];

                                // sprawdzenie sortowania
                                CubeColumn column = cubeDocument.cubeColumn[rowPos];
                                // The dimension menu is shown only for a column whose Status is
                                // Deactive or NoTable.
                                if (column.Status == CubeColumn.CubeColumnStatusEnum.Deactive ||
                                    column.Status == CubeColumn.CubeColumnStatusEnum.NoTable)
                                {
                                    // przygotowanie menu kontekstowego
                                    PrepareCubeMenu();

                                    // pokazanie tabel
                                    contextMenuDimension.Show(this, e.Location);
                                }
                                break;
                            }
                            break;
                        // The data menu needs a cursor cell, and its items are enabled from the
                        // bits EditPossibility returns.
                        case MouseRegion.mouseData:
                            {
                                // sprawdzenie aktualnej pozycji
                                if (cursorHPosition < 0 || cursorVPosition < 0)
                                    return;

                                // sprawdzenie czy komórka jest edytowalna
                                int dostepnosc = EditPossibility(false);

                                // sprawdzenie czy wiersz nie jest summary
                                if (editedRowStop <= editedRowStart)
                                    dostepnosc = 0;

                                // cel przyjętych operacji wyliczenie pierwszej dostępnej wartości
                                contextData.Items[0].Enabled = ((dostepnosc & 1) != 0);
                                // Bits 1, 2 and 4 enable items 0 to 2. An empty edited row range
                                // (editedRowStop <= editedRowStart) disables all of them.
                                contextData.Items[1].Enabled = ((dostepnosc & 2) != 0) ? true : false;
                                contextData.Items[2].Enabled = ((dostepnosc & 4) != 0);

                                // sprawdzenie availablity
                                contextData.Items[4].Enabled = true;
                                // Item 4 is always on, and item 5 needs at least one possibility
                                // bit.
                                contextData.Items[5].Enabled = dostepnosc != 0;

                                // pokazanie tabel
                                contextData.Show(this, e.Location);
                            }
                            break;
                    }
                }
            }

            // uruchomienie natywnej operacji myszy
            base.OnMouseUp(e);
        }

        /// <summary>
        /// A hand or resize cursor set while hovering would otherwise stay after the pointer
        /// leaves.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            // restore kursora
            if (Cursor != Cursors.Default)
                Cursor = Cursors.Default;

            // uruchomienie natywnej operacji myszy
            base.OnMouseLeave(e);
        }
        #endregion

        /// <summary>
        /// Replaces spaces with '\r' so that no stretch since the last '\n' or inserted break runs
        /// past 78 characters before a space. The length is unchanged, because characters are only
        /// replaced in place.
        /// </summary>
        private string SplitLine(string line)
        {
            // inicjalizacja bufora strigowego
            StringBuilder newline = new StringBuilder(line);

            // iteracja na wszystkich znakach
            int i = 0, m = 0;
            // The pre-increment starts at index 1, so the first character is never checked.
            while (++i < newline.Length)
            {
                switch (newline[i])
                {
                    case '\n':
                        m = i;
                        break;
                    case ' ':
                        // For example, with no newlines the first space at index 80 or later
                        // becomes '\r'; the next break then needs a space at least 78 further on.
                        if (i - m >= 78)
                        {
                            newline[i] = '\r';
                            m = i;
                        }
                        break;
                }
            }

            // refresh bufora
            return newline.ToString();
        }
    }
}
