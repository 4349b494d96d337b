using System;
using System.Drawing;
using System.Windows.Forms;
using CyraVex.Renderer.Chart;

namespace CyraVex.Controls.Cube
{
    /// <summary>
    /// The cube's nested types: mouse regions and resize states, the day-number date it shows,
    /// its event delegates and the bubble-cross event arguments.
    /// </summary>
    public partial class Cube : Control, IChartDataModel, IChartLevelOrder
    {
        /// <summary>Part of the cube under the mouse.</summary>
        internal enum MouseRegion
        {
            None,
            mouseNothing,
            mouseData,
            mouseHeader,
            mouseHorizontal,
            mouseVertical,
            mouseMeasure
        }

        /// <summary>Column resize by dragging a header border.</summary>
        internal enum ResizeMouseState
        {
            None,
            NoResize,
            PrepareResize,
            WithinResize
        }

        /// <summary>Chart navigation filters: bit 0 negates the selection, bit 1 filters rows.</summary>
        internal enum NavigationFilter
        {
            CrossOnly = 0,
            Column = 1,
            All = 2,
            Row = 3
        }

        /// <summary>
        /// A date held as a day number counted as OLE dates less two days (day 0 = 1900-01-01).
        /// </summary>
        internal class CubeDateTime
        {
            public double DateTime;

            public System.DateTime GetDateTime()
            {
                return System.DateTime.FromOADate(DateTime + 2.0);
            }

            public string ToString(string format)
            {
                return GetDateTime().ToString(format);
            }

            public override string ToString()
            {
                return GetDateTime().ToString();
            }
        }

        internal delegate void DimensionPopupDelegate(int columnNumber, Point point);

        internal delegate void ColumnClickDelegate(int columnNumber);

        internal delegate void DesignerClickDelegete();

        public delegate void BubbleCrossClickDelegate(object sender, BubbleCrossEventArgs e);

        public partial class BubbleCrossEventArgs
        {
            public BubbleCrossEventArgs(double x, double y)
            {
                this.x = x;
                this.y = y;
            }

            public double Y => y;
        }
    }
}
