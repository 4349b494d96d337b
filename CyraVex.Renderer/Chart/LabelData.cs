/*
 * Holds chart label data: a numeric value with its X/Y position, and a record that ties a series'
 * properties to a detail number and a series count. ConvertToPoints copies a label list's
 * coordinates into a PointF array, keeping the list order.
 */
using System.Collections.Generic;
using System.Drawing;
using CyraVex.Renderer.Chart.Mixed;

namespace CyraVex.Renderer.Chart
{
    class LabelData
    {
        internal double Value;
        internal float X, Y;

        internal LabelData(double value, float x, float y)
        {
            this.Value = value;
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// Only X and Y are copied and Value is dropped. An empty list gives an empty array, and a
        /// null list throws as soon as Count is read.
        /// </summary>
        internal static PointF[] ConvertToPoints(List<LabelData> lista)
        {
            PointF[] points = new PointF[lista.Count];
            for (int i = 0; i < lista.Count; i++)
            {
                points[i].X = lista[i].X;
                points[i].Y = lista[i].Y;
            }
            return points;
        }
    }

    class LabelDataCollection
    {
        internal SerieProperites serie;
        internal int serieCount;
        internal int detailNumber;

        internal LabelDataCollection(SerieProperites serie, int detailNumber, int serieCount)
        {
            this.serie = serie;
            this.serieCount = serieCount;
            this.detailNumber = detailNumber;
        }
    }
}
