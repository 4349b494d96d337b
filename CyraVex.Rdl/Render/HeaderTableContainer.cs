/*
 * Sizes a table header made of stacked rows after the base flow layout. Each upper row's cells
 * take their widths and left offsets from the lowest row's cells they span. Their text heights are
 * then recalculated, and all rows are stacked top to bottom to give the header height. The lowest
 * row keeps the sizes it has after base layout.
 */
namespace CyraVex.Rdl.Render
{
    public class HeaderTableContainer : FlowContainer
    {
        internal HeaderTableContainer(Container parent, Engine.ReportElement reportElement)
            : base(parent, reportElement)
        {
        }

        /// <summary>
        /// lowerIndex keeps its place in the lowest row across all upper cells, so columns are matched left
        /// to right. Elements outside a table cell are not sized and take no room.
        /// </summary>
        private void EvaluateSize(Container upperRow, Container lowestRow)
        {
            int left = 0;
            int lowerIndex = 0;
            int sharedSpanLeft = 0;

            foreach (Element child in upperRow.Children)
            {
                int width = 0;
                Engine.ReportElement sElement = child.ReportElement;
                // Climbs the report element's parents to the enclosing table cell.
                while (sElement != null && !(sElement is Engine.Table.Cell))
                    sElement = sElement.Parent;

                Engine.Table.Cell upperCell = sElement as Engine.Table.Cell;

                if (upperCell != null)
                {
                    int numCol = 0;
                    // Lower cells are consumed until their spans reach the upper cell's ColSpan,
                    // and a lower child with no cell counts as one column. The lowest row must
                    // have enough children to cover every upper span, since lowerIndex is not
                    // checked against its count. Example: an upper span of 2 over visible lower
                    // cells of widths 40 and 60 gives a width of 100.
                    while (numCol < upperCell.ColSpan)
                    {
                        sElement = lowestRow.Children[lowerIndex].ReportElement;
                        while (sElement != null && !(sElement is Engine.Table.Cell))
                            sElement = sElement.Parent;

                        Engine.Table.Cell lowerCell = sElement as Engine.Table.Cell;
                        if (lowerCell != null)
                        {
                            numCol += lowerCell.ColSpan;

                            // When a lower cell spans more than the upper cell, sharedSpanLeft holds the lower
                            // index for several upper cells, which keep their own widths. Example:
                            // a span of 3 under spans of 1 gives sharedSpanLeft = 3, and the index moves on
                            // after the third upper cell.
                            if (sharedSpanLeft <= 0)
                            {
                                if (lowerCell.ColSpan > upperCell.ColSpan)
                                    sharedSpanLeft = lowerCell.ColSpan - upperCell.ColSpan + 1;
                            }
                        }
                        else
                            numCol++;

                        // A hidden lower cell still counts its columns and advances the index, but
                        // it adds no width.
                        if (lowestRow.Children[lowerIndex].IsVisible)
                        {
                            if (sharedSpanLeft <= 0)
                                width += lowestRow.Children[lowerIndex]._renderedWidth;
                            else
                                width += child._renderedWidth;
                        }

                        if (--sharedSpanLeft <= 0)
                            lowerIndex++;

                    }

                    child._renderedWidth = width;
                    child._renderedLeft = left;
                    // left runs along the row, so the next upper cell that has a table cell starts
                    // where this one ends.
                    left += width;
                }
            }
        }

        private void RecalculateTexts(Container headerRow)
        {
            int maxHeight = 0;
            foreach (Element child in headerRow.Children)
            {
                TextElement textElement = child as TextElement;
                if (textElement != null)
                    child._renderedHeight = textElement.RecalculateSize(child._renderedWidth);

                if (child._renderedHeight > maxHeight)
                    maxHeight = child._renderedHeight;
            }

            // The row is as tall as its tallest child, whether that child is text or not.
            headerRow._renderedHeight = maxHeight;
        }

        internal override void SetParentSizes()
        {
            base.SetParentSizes();

            int lowestRow = this.Children.Count - 1;

            // Upper rows are resized starting from the one just above the lowest and moving up.
            // With no children, lowestRow is -1, every loop is skipped and the height becomes 0.
            for (int n = lowestRow - 1; n >= 0; n--)
                EvaluateSize(this.Children[n] as Container, this.Children[lowestRow] as Container);

            for (int n = 0; n < lowestRow; n++)
                RecalculateTexts(this.Children[n] as Container);

            int top = 0;
            // Example: row heights 20 and 30 give tops 0 and 20 and a header height of 50.
            for (int n = 0; n <= lowestRow; n++)
            {
                this.Children[n]._renderedTop = top;
                top += Children[n]._renderedHeight;
            }

            this._renderedHeight = top;
        }
    }
}
