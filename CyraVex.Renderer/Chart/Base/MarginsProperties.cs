/*
 * Holds the chart area's margin settings and decides which margin applies on each side. The
 * user-set margins, the outer margin and the outer border width are clamped to 0–1000 by their
 * setters. The calculated margins and the Y-axis width are written unchecked through internal
 * setters. GetCalculatedMargin reads the calculated values when AutoSizeMargin is on and the
 * user-set ones when it is off, and takes the right side from MarginRight either way. Changing
 * AutoSizeMargin raises RecalculateMarginsFlag, which stays set until something writes that
 * internal property.
 */
using CyraVex.Rendering;
using System.Drawing;

namespace CyraVex.Renderer.Chart.Base
{
    /// <summary>
    /// Chart Area Margins Properties
    /// </summary>
    public class MarginsProperties
    {
        /// <summary>
        /// Set only when AutoSizeMargin actually changes value, and nothing in this class resets
        /// it, so it stays true until written through RecalculateMarginsFlag.
        /// </summary>
        private bool recalculateMarginsFlag = false;

        // Vertical distance between plotting area and control bounds calculated
        // depending or labels and titles length
        private float calculatedMarginTopVal = 0;

        // Horizontal distance to the left of plotting area calculated
        // depending or labels and titles length
        private float calculatedMarginLeftVal = 0;

        // Width of the Y axis calculated
        // depending or labels and titles length
        private float calculatedYAxisWidth = 0;

        // Vertical distance between plotting area and bottom control bound
        // calculated depending or labels and titles length
        private float calculatedMarginBottomVal = 0;

        // Width of the outerline
        private float outerBorderWidth;

        // Determines whether chart area margins are automatically set depending on the axis labels and title size.
        private bool autoSizeMargin = true;

        #region Internal and External properties Members
        /// <summary>AutoSizeMargin</summary>
        public bool AutoSizeMargin { get { return autoSizeMargin; } set { if (autoSizeMargin == value) return; autoSizeMargin = value; this.recalculateMarginsFlag = true; } }
        /// <summary>CalculatedMarginBottomVal</summary>
        internal float CalculatedMarginBottomVal { get { return calculatedMarginBottomVal; } set { calculatedMarginBottomVal = value; } }
        /// <summary>CalculatedMarginLeftVal</summary>
        internal float CalculatedMarginLeftVal { get { return calculatedMarginLeftVal; } set { calculatedMarginLeftVal = value; } }
        /// <summary>CalculatedYAxisWidth</summary>
        internal float CalculatedYAxisWidth { get { return calculatedYAxisWidth; } set { calculatedYAxisWidth = value; } }
        /// <summary>CalculatedMarginTopVal</summary>
        internal float CalculatedMarginTopVal { get { return calculatedMarginTopVal; } set { calculatedMarginTopVal = value; } }
        /// <summary>RecalculateMarginsFlag</summary>
        internal bool RecalculateMarginsFlag
        {
            get
            {
                return this.recalculateMarginsFlag;
            }
            set
            {
                this.recalculateMarginsFlag = value;
            }
        }
        /// <summary>OuterBorderWidth</summary>
        public float OuterBorderWidth
        {
            get
            {
                return this.outerBorderWidth;
            }
            set
            {
                // Assigning the current value returns before any clamping is done.
                if (this.outerBorderWidth == value)
                {
                    return;
                }
                this.outerBorderWidth = value;
                // A negative width becomes 0, and the check below then returns for any width up to
                // 1000.
                if (this.outerBorderWidth < 0f)
                {
                    this.outerBorderWidth = 0f;
                }
                if (this.outerBorderWidth <= 1000f)
                {
                    return;
                }
                // Reached only for widths above 1000, for example 2500 becomes 1000, and for NaN,
                // which fails both comparisons.
                this.outerBorderWidth = 1000f;
            }
        }
        #endregion Internal and External properties Members

        #region Local Members

        /// <summary>
        /// Backing fields for the public margin properties; a subclass that writes these protected
        /// fields directly skips the equality check and the 0–1000 clamp that the setters apply.
        /// </summary>
        protected global::System.Drawing.Color localOuterBorderColor;
        protected float localOuterMargin;
        protected float localMarginLeft;
        protected float localMarginRight;
        protected float localMarginTop;
        protected float localMarginBottom;

        /// <summary>OuterBorderColor</summary>
        public global::System.Drawing.Color OuterBorderColor { get { return this.localOuterBorderColor; } set { this.localOuterBorderColor = value; } }
        /// <summary>OuterMargin</summary>
        public float OuterMargin { get { return this.localOuterMargin; } set { if (this.localOuterMargin == value) return; this.localOuterMargin = value; if (this.localOuterMargin < 0f) this.localOuterMargin = 0f; if (this.localOuterMargin > 1000f) this.localOuterMargin = 1000f; } }
        /// <summary>MarginLeft</summary>
        public float MarginLeft { get { return this.localMarginLeft; } set { if (this.localMarginLeft == value) return; this.localMarginLeft = value; if (this.localMarginLeft > 1000f) this.localMarginLeft = 1000f; if (this.localMarginLeft < 0f) this.localMarginLeft = 0f; } }
        /// <summary>MarginRight</summary>
        public float MarginRight { get { return this.localMarginRight; } set { if (this.localMarginRight == value) return; this.localMarginRight = value; if (this.localMarginRight > 1000f) this.localMarginRight = 1000f; if (this.localMarginRight < 0f) this.localMarginRight = 0f; } }
        /// <summary>MarginTop</summary>
        public float MarginTop { get { return this.localMarginTop; } set { if (this.localMarginTop == value) return; this.localMarginTop = value; if (this.localMarginTop > 1000f) this.localMarginTop = 1000f; if (this.localMarginTop < 0f) this.localMarginTop = 0f; } }
        /// <summary>MarginBottom</summary>
        public float MarginBottom { get { return this.localMarginBottom; } set { if (this.localMarginBottom == value) return; this.localMarginBottom = value; if (this.localMarginBottom > 1000f) this.localMarginBottom = 1000f; if (this.localMarginBottom < 0f) this.localMarginBottom = 0f; } }

        #endregion Local Members

        /// <summary>
        /// Constructor
        /// </summary>
        public MarginsProperties()
        {
            // The field already starts true, so this assignment returns early and does not raise
            // RecalculateMarginsFlag; OuterBorderWidth is likewise already 0 on the next line.
            this.AutoSizeMargin = true;
            this.OuterBorderWidth = 0.0f;
            // Goes through the setter, and 5 lies inside the 0–1000 clamp, so it is stored as is.
            this.OuterMargin = 5.0f;
            this.OuterBorderColor = SystemColors.ActiveBorder;
        }

        /// <summary>
        /// Get Calculated Margin
        /// </summary>
        /// <param name="position">Using position or left, top, bottom or right </param>
        /// <returns></returns>
        internal float GetCalculatedMargin(DockPositionEnum position)
        {
            // Calculate margin based on local properties
            float localPadding = 0;

            // With auto-sizing on, top, left and bottom come from the calculated fields that other
            // code fills in through the internal setters; until then they stay 0.
            if (this.autoSizeMargin)
            {
                switch (position)
                {
                    case DockPositionEnum.Top:
                        localPadding = this.calculatedMarginTopVal;
                        break;

                    case DockPositionEnum.Left:
                        localPadding = this.calculatedMarginLeftVal;
                        break;

                    case DockPositionEnum.Bottom:
                        localPadding = this.calculatedMarginBottomVal;
                        break;

                    // Right has no calculated counterpart, so both branches return the user-set
                    // MarginRight here.
                    case DockPositionEnum.Right:
                        localPadding = this.MarginRight;
                        break;
                }
            }
            else
            {
                // With auto-sizing off, each side returns its clamped user-set margin.
                switch (position)
                {
                    case DockPositionEnum.Top:
                        localPadding = this.MarginTop;
                        break;

                    case DockPositionEnum.Left:
                        localPadding = this.MarginLeft;
                        break;

                    case DockPositionEnum.Bottom:
                        localPadding = this.MarginBottom;
                        break;

                    case DockPositionEnum.Right:
                        localPadding = this.MarginRight;
                        break;
                }
            }

            // A position that matches no case leaves localPadding at 0.
            return localPadding;
        }
    }
}
