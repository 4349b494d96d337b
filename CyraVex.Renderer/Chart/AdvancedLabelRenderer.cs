/*
 * Places value labels beside chart points so that they avoid each other and the points, then draws
 * point symbols, leader lines and framed labels. Series are first registered with CollectLabels,
 * which drops points outside the plot area and appends the rest to one flat list. Draw then turns
 * the plot area into a bitmap of 4-pixel cells and marks the cells around every point. It places
 * the labels one by one, marking each chosen spot so that later labels avoid it. Draw clears both
 * lists at the end, so each frame needs fresh CollectLabels calls before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using CyraVex.Rendering;
using CyraVex.Renderer.Chart.Mixed;
using CyraVex.Renderer.Chart.Base;

namespace CyraVex.Renderer.Chart
{
    class AdvancedLabelRenderer
    {
        /// <summary>
        /// One entry per collected series, in collection order, holding its properties and how many
        /// consecutive entries of listaPunktow belong to it; Draw walks both lists in step using
        /// those counts.
        /// </summary>
        List<LabelDataCollection> kolekcjaSerii;
        /// <summary>
        /// All kept points of all series, series after series.
        /// </summary>
        List<LabelData> listaPunktow;
        const int SQUARE_SIZE = 4;
        const int LINE_FIND_SIZE = 64;
        const int DISTANCE_FIND_SIZE = 64;
        /// <summary>
        /// Read only by the constructor to build the search tables, so changing these afterwards
        /// does not move labels.
        /// </summary>
        public int DisplacementX = 2;
        public int DisplacementY = 7;
        /// <summary>
        /// Cell offsets, relative to the point's cell, tried in turn by FindPlace; built once in
        /// the constructor.
        /// </summary>
        int[] Xsearcher;
        int[] Ysearcher;
        const int BIT_MASK = 0x7;
        const int BIT_DIVIDER = 8;
        /// <summary>
        /// Maps a bit index 0..7 within a byte to its mask: cell column k lives in byte k / 8 at
        /// bit k &amp; 7.
        /// </summary>
        byte[] BIT_TABLE = new byte[] { 1, 2, 4, 8, 16, 32, 64, 128 };
        int left, top, width, height, widthByMask;
        /// <summary>
        /// Occupancy bitmap of the plot area, one row per cell row and one bit per cell column;
        /// rebuilt on every Draw.
        /// </summary>
        byte[][] areaChecker;
        StringFormat labelFormat;
        internal AdvancedLabelRenderer()
            : base()
        {
            listaPunktow = new List<LabelData>();
            kolekcjaSerii = new List<LabelDataCollection>();
            labelFormat = new StringFormat();
            labelFormat.Alignment = StringAlignment.Center;
            int i = 0;
            // Ring j of the loop below adds 2j+1 entries, so 32 rings fill exactly 32*32 = 1024 =
            // LINE_FIND_SIZE*16 slots.
            Xsearcher = new int[LINE_FIND_SIZE * 16];
            Ysearcher = new int[LINE_FIND_SIZE * 16];
            for (int j = 0; j < LINE_FIND_SIZE / 2; j++)
            {
                // Each ring starts straight up at (DisplacementX, DisplacementY + j) and then fans
                // out one cell sideways and one row lower per step, left then right: ring 2 gives
                // (2,9), (1,8), (3,8), (0,7), (4,7). No offset is ever fewer than DisplacementY
                // rows away, and each later ring reaches further up and further sideways.
                int y = DisplacementY + j;
                Ysearcher[i] = y;
                Xsearcher[i++] = DisplacementX;
                for (int k = 1; k <= j; k++)
                {
                    Ysearcher[i] = --y;
                    Xsearcher[i++] = DisplacementX - k;
                    Ysearcher[i] = y;
                    Xsearcher[i++] = DisplacementX + k;
                }
            }
        }
        /// <summary>
        /// Counts occupied cells inside a width x height block of cells at (x, y); a block that
        /// runs past an edge of the grid scores int.MaxValue, so FindPlace never prefers it over an
        /// in-grid spot.
        /// </summary>
        int CountBits(int x, int y, int width, int height)
        {
            int retVal = 0;
            if (y < 0)
                return int.MaxValue;
            if (y + height > this.height)
                return int.MaxValue;
            if (x < 0)
                return int.MaxValue;
            if (x + width >= this.width)
                return int.MaxValue;
            for (int i = 0; i < height; i++)
            {
                byte[] row = areaChecker[y + i];
                for (int k = x; k < x + width; k++)
                    if ((row[k / BIT_DIVIDER] & BIT_TABLE[k & BIT_MASK]) > 0)
                        retVal++;
            }
            return retVal;
        }
        /// <summary>
        /// Converts a pixel position to its cell and marks the 3x3 block of cells around it, so
        /// that labels keep off the point and its symbol; rows outside the grid are skipped, and
        /// columns past the last byte end the row.
        /// </summary>
        internal void ReservePoints(float x, float y)
        {
            int cx = (int)((x - left) / SQUARE_SIZE);
            int cy = (int)((y - top) / SQUARE_SIZE);
            for (int j = -1; j <= 1; j++)
            {
                int val = cy + j;
                if (val < 0)
                    continue;
                if (val >= height)
                    continue;
                byte[] row = areaChecker[val];
                for (int i = cx - 1; i <= cx + 1; i++)
                {
                    int bit = i / BIT_DIVIDER;
                    if (bit >= widthByMask)
                        break;
                    row[bit] |= BIT_TABLE[i & BIT_MASK];
                }
            }
        }
        /// <summary>
        /// Marks a block of cells given in cell units, as returned by FindPlace; rows outside the
        /// grid are skipped, and the row stops at the end of the bitmap.
        /// </summary>
        internal void ReserveBits(int x, int y, int width, int height)
        {
            for (int i = 0; i < height; i++)
            {
                int cy = y + i;
                if (cy < 0)
                    continue;
                if (cy >= this.height)
                    continue;
                byte[] row = areaChecker[cy];
                for (int j = x; j < x + width; j++)
                {
                    int bit = j / BIT_DIVIDER;
                    if (bit >= widthByMask)
                        break;
                    row[bit] |= BIT_TABLE[j & BIT_MASK];
                }
            }
        }
        /// <summary>
        /// Takes the label size in pixels, with Left/Top at the point, and returns a spot in cell
        /// units. The label is centred horizontally on the point, and its size is rounded up to
        /// whole cells plus one spare cell: 30 x 12 px gives 9 x 4 cells. The first fully free spot
        /// wins. Otherwise the spot with the fewest occupied cells wins, or (0, 0) if every
        /// candidate leaves the grid.
        /// </summary>
        internal RectangleF FindPlace(RectangleF rect)
        {
            int cx = (int)((rect.Left - left - rect.Width * 0.5f) / SQUARE_SIZE);
            int cy = (int)((rect.Top - top) / SQUARE_SIZE);
            int itemWidth = (int)((rect.Width + SQUARE_SIZE - 1) / SQUARE_SIZE) + 1;
            int itemHeight = (int)((rect.Height + SQUARE_SIZE - 1) / SQUARE_SIZE) + 1;
            int bestX = 0;
            int bestY = 0;
            int bestSquares = int.MaxValue;
            // First pass: candidates above the point, with the offsets applied as given.
            for (int i = 0; i < Xsearcher.Length; i++)
            {
                int valY = cy - Ysearcher[i];
                int valX = cx + Xsearcher[i];
                int squares = CountBits(valX, valY, itemWidth, itemHeight);
                if (squares == 0)
                    return new RectangleF(valX, valY, itemWidth, itemHeight);
                if (squares < bestSquares)
                {
                    bestSquares = squares;
                    bestX = valX;
                    bestY = valY;
                }
            }
            // Second pass: the same pattern mirrored below the point, reached only when no spot
            // above was fully free.
            for (int i = 0; i < Xsearcher.Length; i++)
            {
                int valY = cy + Ysearcher[i];
                int valX = cx - Xsearcher[i];
                int squares = CountBits(valX, valY, itemWidth, itemHeight);
                if (squares == 0)
                    return new RectangleF(valX, valY, itemWidth, itemHeight);
                if (squares < bestSquares)
                {
                    bestSquares = squares;
                    bestX = valX;
                    bestY = valY;
                }
            }
            return new RectangleF(bestX, bestY, itemWidth, itemHeight);
        }
        /// <summary>
        /// Needs the points and series counts built by CollectLabels. Placement, then symbols and
        /// lines, then label boxes are done in three separate passes, so that the boxes are painted
        /// over every line.
        /// </summary>
        internal void Draw(MetaGraphics canvas, RectangleF rect, Base.ColorSpace colorSpace)
        {
            left = (int)rect.Left;
            top = (int)rect.Top;
            // Grid size in cells, rounded up plus one: a 400 px wide area gives (403 / 4 = 100) +
            // 1 = 101 columns, stored in 101 / 8 + 1 = 13 bytes per row.
            width = (int)((rect.Width + SQUARE_SIZE - 1) / SQUARE_SIZE) + 1;
            height = (int)((rect.Height + SQUARE_SIZE - 1) / SQUARE_SIZE) + 1;
            widthByMask = width / BIT_DIVIDER + 1;
            areaChecker = new byte[height][];
            for (int j = 0; j < height; j++)
                areaChecker[j] = new byte[widthByMask];
            // Every point is reserved before any label is placed, so labels try to avoid the
            // points of all series.
            for (int i = 0; i < listaPunktow.Count; i++)
            {
                LabelData pPoint = listaPunktow[i];
                this.ReservePoints(pPoint.X, pPoint.Y);
            }
            string[] labels = new string[listaPunktow.Count];
            RectangleF[] labelRects = new RectangleF[listaPunktow.Count];
            int seriesLeft = kolekcjaSerii.Count;
            int counter = 0;
            string format = string.Empty;
            int dateFormat = 0;
            Font lFont = null;
            // Labels are placed from the last point backwards, taking series from the end of
            // kolekcjaSerii, so later series claim free space first. counter holds the points left
            // in the current series; when it runs out, the next series' format and font are
            // loaded.
            for (int i = listaPunktow.Count - 1; i >= 0; i--)
            {
                if (counter <= 0)
                {
                    LabelDataCollection cc = kolekcjaSerii[--seriesLeft];
                    format = cc.serie.LabelsFormat;
                    // dateFormat code for ChartLabelBase.FormatValue: 2 for "T", 1 when the format
                    // contains a year, month or day part, else 0.
                    switch (format)
                    {
                        case "T":
                            dateFormat = 2; break;
                        default:
                            if (format != null && (format.Contains("yy") || format.Contains("MM") || format.Contains("dd")))
                                dateFormat = 1;
                            else
                                dateFormat = 0;
                            break;
                    }
                    lFont = cc.serie.LabelsFont;
                    if (lFont == null)
                        lFont = Utils.DefaultFont;
                    counter = cc.serieCount;
                }
                counter--;
                LabelData pPoint = listaPunktow[i];
                // Points whose value is NaN, including all points of a series without solid
                // labels, get no label; their labelRects entry keeps width 0, and the later passes
                // skip it.
                if (!double.IsNaN(pPoint.Value))
                {
                    string label = ChartLabelBase.FormatValue(pPoint.Value, dateFormat, format);
                    SizeF oFactSize = canvas.MeasureString(label, lFont);
                    RectangleF newRect = this.FindPlace(new RectangleF(pPoint.X, pPoint.Y, oFactSize.Width, oFactSize.Height));
                    // The cell block is reserved first. The rectangle is then turned back into
                    // pixels, with its origin taken from the cell position and its size from the
                    // measured text plus one pixel.
                    this.ReserveBits((int)newRect.Left, (int)newRect.Top, (int)newRect.Width, (int)newRect.Height);
                    newRect.X = left + newRect.X * SQUARE_SIZE;
                    newRect.Y = top + newRect.Y * SQUARE_SIZE;
                    newRect.Width = (int)(oFactSize.Width + 1f);
                    newRect.Height = (int)(oFactSize.Height + 1f);
                    labelRects[i] = newRect;
                    labels[i] = label;
                }
            }
            SolidBrush symbolBrush = new SolidBrush(Color.Black);
            Pen labelFrame = new Pen(Color.Black, 0.5f);
            PointF[] shape = null;
            float symbolSize = 0f;
            int actShape = 0;
            int seriesIndex = 0;
            int seriesPointsLeft = 0;
            Pen outlinePen = null;
            string serieStr = (-1).ToString();
            Dictionary<string, string> dicParams = new Dictionary<string, string>() { { "data-serie", serieStr } };
            // Second pass: each series gets a "serieLabelsLines" region tagged with its index, and
            // each point gets a symbol and a leader line in their own regions. seriesPointsLeft
            // switches series the same way counter does above, but in forward order.
            for (int i = 0; i < listaPunktow.Count; i++)
            {
                if (seriesPointsLeft <= 0)
                {
                    // Closes the previous series region; the last one is closed after the loop.
                    if (seriesIndex > 0)
                        canvas.EndRegion();
                    dicParams["data-serie"] = seriesIndex.ToString();
                    canvas.StartRegion("serieLabelsLines", dicParams, true);
                    seriesPointsLeft = kolekcjaSerii[seriesIndex].serieCount;
                    SerieProperites sp = kolekcjaSerii[seriesIndex].serie;
                    labelFrame.Color = sp.Color;
                    symbolBrush.Color = sp.ShapeColor;
                    symbolSize = sp.ShapeSize;
                    actShape = sp.Shape;
                    if (symbolSize > 0f)
                    {
                        if (sp.ShapeOutline)
                        {
                            int detail = kolekcjaSerii[seriesIndex].detailNumber;
                            // With a detail number, the outline takes the palette colour, and the
                            // assignment inside the call also gives that colour to labelFrame, so
                            // the leader lines match it.
                            outlinePen = detail < 0 ? new Pen(sp.ShapeOutlineColor, sp.BorderWidth) : new Pen(labelFrame.Color = colorSpace.GetColor(detail), sp.BorderWidth);
                        }
                        else
                            outlinePen = null;
                        // Shape must index one of the ten PointShapes. When ShapeSize is zero,
                        // shape and outline keep their values from an earlier series, but nothing
                        // is drawn with them.
                        shape = AdvancedLabelRenderer.PointShapes[actShape];
                    }
                    seriesIndex++;
                }
                seriesPointsLeft--;
                canvas.StartRegion("seriePoint",null,true);
                if (symbolSize > 0f)
                {
                    LabelData pOtherPoint = listaPunktow[i];
                    // The shape is drawn in unit coordinates, scaled by ShapeSize around the
                    // point; ResetTransform afterwards keeps the leader line below in plain pixel
                    // coordinates.
                    canvas.TranslateTransform(pOtherPoint.X, pOtherPoint.Y);
                    canvas.ScaleTransform(symbolSize, symbolSize);
                    canvas.FillPolygon(symbolBrush, shape);
                    if (outlinePen != null)
                        canvas.DrawPolygon(outlinePen, shape);
                    canvas.ResetTransform();
                }
                canvas.EndRegion();
                RectangleF labelRect = labelRects[i];
                canvas.StartRegion("serieLine", null, true);
                if (labelRect.Width > 0f)
                {
                    LabelData pOtherPoint = listaPunktow[i];
                    // Leader line from the point to the label's horizontal centre. It ends on the
                    // label's bottom edge when the label lies above the point, and on its top edge
                    // otherwise.
                    canvas.DrawLine(labelFrame, pOtherPoint.X, pOtherPoint.Y, labelRect.Left + labelRect.Width * 0.5f, labelRect.Top + (labelRect.Top < pOtherPoint.Y ? labelRect.Height : 0));
                }
                canvas.EndRegion();
            }
            if (listaPunktow.Count > 0)
                canvas.EndRegion();
            SolidBrush labelBrush = new SolidBrush(Color.Black);
            SolidBrush fillBrush = new SolidBrush(Color.White);
            seriesIndex = 0;
            seriesPointsLeft = 0;
            // Third pass: framed label boxes, drawn after all lines so that they cover them.
            for (int i = 0; i < listaPunktow.Count; i++)
            {
                if (seriesPointsLeft <= 0)
                {
                    if (seriesIndex > 0)
                        canvas.EndRegion();
                    dicParams["data-serie"] = seriesIndex.ToString();
                    canvas.StartRegion("serieLabels", dicParams, true);
                    seriesPointsLeft = kolekcjaSerii[seriesIndex].serieCount;
                    SerieProperites sp = kolekcjaSerii[seriesIndex].serie;
                    lFont = sp.LabelsFont;
                    if (lFont == null)
                        lFont = Utils.DefaultFont;
                    int detail = kolekcjaSerii[seriesIndex].detailNumber;
                    // Without a detail number, the text uses LabelsColor, or the series colour
                    // when LabelsColor is empty; with one, the palette colour is used for both
                    // text and frame.
                    labelBrush.Color = detail < 0 ? (sp.LabelsColor.IsEmpty ? sp.Color : sp.LabelsColor) : colorSpace.GetColor(detail);
                    labelFrame.Color = detail < 0 ? sp.Color : labelBrush.Color;
                    symbolBrush.Color = sp.ShapeColor;
                    seriesIndex++;
                }
                seriesPointsLeft--;
                RectangleF labelRect = labelRects[i];
                canvas.StartRegion("serieLabel",null,true);
                if (labelRect.Width > 0f)
                {
                    canvas.FillRectangle(fillBrush, labelRect);
                    canvas.DrawRectangle(labelFrame, labelRect);
                    canvas.DrawString(labels[i], lFont, labelBrush, labelRect, labelFormat);
                }
                canvas.EndRegion();
            }
            if (listaPunktow.Count > 0)
                canvas.EndRegion();
            // Clearing makes the renderer ready for the next round of CollectLabels calls.
            listaPunktow.Clear();
            kolekcjaSerii.Clear();
        }
        /// <summary>
        /// Registers one series and edits lista in place, so the caller's list loses any points
        /// outside rect. A series with no points left is not recorded, which keeps every serieCount
        /// above zero, as the counters in Draw require.
        /// </summary>
        internal void CollectLabels(SerieProperites serie, int detailIndex, List<LabelData> lista, RectangleF rect)
        {
            // Without the Solid flag, points keep their symbols and lines but get NaN values, so
            // Draw makes no label text for them.
            if ((serie.Labels & LabelPresentationEnum.Solid) == 0)
            {
                for (int i = 0; i < lista.Count; i++)
                    lista[i].Value = double.NaN;
            }
            // Grows the area by half a pixel above and below, so that points lying on the top or
            // bottom border still count as inside.
            rect.Inflate(0, 0.5f);
            for (int i = 0; i < lista.Count; i++)
                if (!rect.Contains(lista[i].X, lista[i].Y))
                {
                    // i-- keeps the index on the element that moved into the removed slot.
                    lista.RemoveAt(i--);
                    continue;
                }
            if (lista.Count > 0)
            {
                kolekcjaSerii.Add(new LabelDataCollection(serie, detailIndex, lista.Count));
                listaPunktow.AddRange(lista);
            }
        }
        /// <summary>
        /// Symbol outlines in unit coordinates around the origin, at most 4 units out; Draw scales
        /// them by ShapeSize and picks one by SerieProperites.Shape.
        /// </summary>
        internal static PointF[][] PointShapes =
		{
			new PointF[] { new PointF(+3,-3), new PointF(+1,+0), new PointF(+3,+3), new PointF(+0,+1), new PointF(-3,+3), new PointF(-1,+0), new PointF(-3,-3), new PointF(+0,-1) }, //Diament
			new PointF[] { new PointF(+0,-4), new PointF(+1,-1), new PointF(+4,+0), new PointF(+1,+1), new PointF(+0,+4), new PointF(-1,+1), new PointF(-4,+0), new PointF(-1,-1) }, //Kwadrat pochylony
			new PointF[] { new PointF(+0,-3), new PointF(+1.5f,-2.6f), new PointF(+2.6f,-1.5f), new PointF(+3,+0), new PointF(+2.6f,+1.5f), new PointF(+1.5f,+2.6f),
						  new PointF(+0,+3), new PointF(-1.5f,+2.6f), new PointF(-2.6f,+1.5f), new PointF(-3,+0), new PointF(-2.6f,-1.5f), new PointF(-1.5f,-2.6f) },
			new PointF[] { new PointF(+2,-2), new PointF(-2,-2), new PointF(+0,+3) }, //Trójkąt do dołu
			new PointF[] { new PointF(+0,-3), new PointF(+2,+2), new PointF(-2,+2) }, //Funkt do gory
			new PointF[] { new PointF(-2,-2), new PointF(+2,-2), new PointF(+2,+2), new PointF(-2,+2) }, //Kwadrat
			new PointF[] { new PointF(-4,+0), new PointF(+0,-4), new PointF(+0,+4), new PointF(+4,+0) }, //Krzyżyk
			new PointF[] { new PointF(-4,+0), new PointF(+0,+4), new PointF(+0,-4), new PointF(+4,+0) }, //Krzyżyk x
			new PointF[] { new PointF(-3,-3), new PointF(+3,-3), new PointF(-3,+3), new PointF(+3,+3) }, //Cztery kropki
			new PointF[] { new PointF(+0,-3), new PointF(+3,+0), new PointF(+0,+3), new PointF(-3,+0) }  //Programistyczny
		};
    }
}
