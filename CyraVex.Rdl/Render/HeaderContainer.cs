/*
 * Sizes the rows of a header. The lowest row takes widths from its own cells or from the column
 * width of the nearest enclosing matrix, and those widths are carried up to the cells that toggle
 * them in the rows above. Once the widths are set, text heights in each row are recalculated. The
 * header collapses to zero height when the parent's first child has no rendered height.
 */
namespace CyraVex.Rdl.Render
{
    public class HeaderContainer : FlowContainer
    {
        internal HeaderContainer(Container parent, Engine.ReportElement reportElement)
            : base(parent, reportElement)
        {
        }

        private void ClearRow(Container headerRow)
        {
            if (headerRow == null)
                return;

            foreach (Element child in headerRow.Children)
                child._renderedWidth = 0;
        }

        private void SetRow(Container headerRow)
        {
            if (headerRow == null)
                return;

            int defaultWidth = 0;

            // Walks up from the row to the nearest container built from a matrix; if there is
            // none, cells without their own width get 0.
            Container cont = headerRow;
            while (cont != null)
            {
                if (cont.ReportElement as Engine.Matrix.Matrix != null)
                    break;

                cont = cont.Parent;
            }
            if (cont != null)
            {
                Engine.Matrix.Matrix matrix = cont.ReportElement as Engine.Matrix.Matrix;
                if (matrix != null)
                    defaultWidth = matrix.ColumnWidth;
            }

            foreach (Element child in headerRow.Children)
                child.Width = child._width == 0 ? defaultWidth : child._width;
        }

        private void UpperCorrection(Element element)
        {
            if ((element.Flag & ElementStatusEnum.IsToggleElement) > 0)
            {
                Element tElement = element.ToggleElement;
                if (tElement != null)
                {
                    // A toggle target that is not a container passes the width to its parent
                    // container instead.
                    if (tElement.IsContainer)
                        tElement.Width += element._renderedWidth;
                    else
                    {
                        tElement = tElement.Parent;
                        tElement.Width += element._renderedWidth;
                    }
                }
            }
        }

        private void EvaluateSize(Container headerRow)
        {
            foreach (Element child in headerRow.Children)
                UpperCorrection(child);
        }

        private void RecalculateTexts(Container headerRow)
        {
            foreach (Element child in headerRow.Children)
            {
                if (child.IsContainer)
                {
                    Container childContainer = child as Container;
                    if (childContainer.Children.Count > 0)
                    {
                        TextElement textElement = childContainer.Children[0] as TextElement;
                        if (textElement != null)
                            child.Height = textElement.RecalculateSize(child.Width);
                    }
                }
            }
        }

        internal override void SetParentSizes()
        {
            // Upper rows start with zero rendered width. Rows are then processed from the lowest
            // up, so the widths of the lowest row, set by SetRow, are passed on first. Every row
            // is expected to be a Container.
            int lowestRow = this.Children.Count - 1;
            if (lowestRow >= 0)
            {
                for (int n = 0; n < lowestRow; n++)
                    ClearRow(this.Children[n] as Container);

                SetRow(this.Children[lowestRow] as Container);

                for (int n = lowestRow; n >= 0; n--)
                    EvaluateSize(this.Children[n] as Container);

                // Heights come after widths, since each text size is recalculated for the width
                // its cell now has.
                for (int n = 0; n <= lowestRow; n++)
                    RecalculateTexts(this.Children[n] as Container);
            }

            // This needs a parent with at least one child. When that first child has no height,
            // toggle flags are cleared from the rows and the header takes no height, skipping base
            // sizing.
            if (this.Parent.Children[0]._renderedHeight == 0)
            {
                foreach (Element child in this.Children)
                    child.Flag &= ~ElementStatusEnum.IsToggleElement;

                _renderedHeight = 0;

                return;
            }

            base.SetParentSizes();
        }
    }
}
