/*
 * Declares the enumerations a report-definition model uses for report, chart and gauge properties,
 * plus the schema namespace constants for the 2005 and 2008 report definition versions. Members
 * without explicit values number from zero in declaration order, so the first member of each enum
 * is also the value an uninitialised field of that type holds. A few enums set explicit numbers
 * that shift the members after them. Where code turns a member into XML text with ToString or
 * reads it back with Enum.Parse, the member name itself is the stored text, so renaming or
 * reordering members changes stored reports or default values.
 */
using System;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// Three-state flag in which False has the value 0, so an unset field of this type reads False
    /// rather than Auto.
    /// </summary>
    public enum BooleanEnum
    {
        False,
        True,
        Auto
    }

    /// <summary>
    /// Output is 0, so an unset field means Output, not Auto.
    /// </summary>
    public enum DataElementOutputEnum
    {
        Output,
        NoOutput,
        Auto
    }
    /// <summary>
    /// Auto is the zero member and therefore the default.
    /// </summary>
    public enum DataElementStyleEnum
    {
        Auto,
        AttributeNormal,
        ElementNormal
    }
    /// <summary>
    /// Left is 0 and is what an unset location reads as.
    /// </summary>
    public enum LocationEnum
    {
        Left,
        Top,
        Right,
        Bottom
    }
    /// <summary>
    /// None is 0 and Auto comes last with the value 10; MarkerTypeEnum below repeats some of these
    /// names with different numbers.
    /// </summary>
    public enum ChartMarkerType
    {
        None,
        Square,
        Circle,
        Diamond,
        Triangle,
        Cross,
        Star4,
        Star5,
        Star6,
        Star10,
        Auto
    }
    public enum PositionEnum
    {
        Before,
        After
    }
    public enum CalloutStyle
    {
        Underline,
        None,
        Box
    }
    public enum CalloutLineStyle
    {
        Solid,
        Node,
        Dotted,
        Dashed,
        Double,
        DashDot,
        DashDotDot
    }
    public enum CalloutLineAnchor
    {
        Arrow,
        None,
        Diamond,
        Square,
        Round
    }
    /// <summary>
    /// None is 0; Default and NotSet are separate members with the values 4 and 5, and Double is 6.
    /// </summary>
    public enum BorderStyleEnum
    {
        None,
        Dotted,
        Dashed,
        Solid,
        Default,
        NotSet,
        Double,
    }
    /// <summary>
    /// Style takes the name of Normal, as text, for its initial FontStyle string.
    /// </summary>
    public enum FontStyleEnum
    {
        Normal,
        Italic
    }

    /// <summary>
    /// Numbering starts at 1, so default(FontWeightEnum) is 0, which names no member and gives "0"
    /// from ToString; Style stores weights as member names via ToString, so these numbers do not
    /// reach the XML.
    /// </summary>
    public enum FontWeightEnum
    {
        Normal = 1,
        Bold = 2
    }
    /// <summary>
    /// StartToEnd is 0 here and None is last at 8, while in BackgroundGradientTypeEnum None is 0;
    /// Style uses the latter, so a new Style has gradient type None.
    /// </summary>
    public enum BackgroundGradientType
    {
        StartToEnd,
        LeftRight,
        TopBottom,
        Center,
        DiagonalLeft,
        DiagonalRight,
        HorizontalCenter,
        VerticalCenter,
        None
    }
    
    /// <summary>
    /// Default member None is what Style writes for BackgroundGradientType until something sets
    /// another value; Style parses this enum's member names from the XML.
    /// </summary>
    public enum BackgroundGradientTypeEnum
    {
        None,
        LeftRight,
        TopBottom,
        Center,
        DiagonalLeft,
        DiagonalRight,
        HorizontalCenter,
        VerticalCenter
    }
    /// <summary>
    /// Holds the XML namespace strings of the 2005 and 2008 report definition schemas; the nested
    /// Version enum names the same two versions, with RDL2005 as 0.
    /// </summary>
    public static class RDLVersion
    {
        public const String RDL2005 = "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition";
        public const String RDL2008 = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition";

        public enum Version
        {
            RDL2005,
            RDL2008
        }
    }
    public enum SizingEnum
    {
        AutoSize,
        Fit,
        FitProportional,
        Clip
    }
    public enum ListStyle
    {
        None,
        Numbered,
        Bulleted
    }
    public enum BreakLocation
    {
        None,
        Start,
        End,
        StartAndEnd,
        Between
    }
    /// <summary>
    /// Text is 0 and so the default command type.
    /// </summary>
    public enum CommandTypeEnum
    {
        Text,
        StoredProcedure,
        TableDirect
    }
    public enum SourceEnum
    {
        External,
        Embedded,
        Database
    }
    /// <summary>
    /// Default is 0; Number precedes the calendar units, which run from Years (3) down to the
    /// smallest unit (10).
    /// </summary>
    public enum IntervalType
    {
        Default,
        Auto,
        Number,
        Years,
        Months,
        Weeks,
        Days,
        Hours,
        Minutes,
        Seconds,
        Miliseconds
    }
    /// <summary>
    /// SQL is 0 and OLEDB is set to 2, so ODBC is 3, Oracle 4, DB2 5 and XML 6; casting 1 gives a
    /// value with no name whose ToString is "1".
    /// </summary>
    public enum DataProviderEn
    {
        SQL,
        OLEDB = 2,
        ODBC,
        Oracle,
        DB2,
        XML
    }
    public enum AlignOrientation
    {
        None,
        Vertical,
        Horizontal,
        All
    }
    public enum Placement
    {
        Inside,
        Outside,
        Cross
    }
    public enum NeedleStyle
    {
        Triangular,
        Rectangular,
        RaperedWithTail,
        Tapered,
        ArrowWithTail,
        Arrow,
        StealthArrowWithTail,
        StealthArrow,
        TaperedWithStealthArrow,
        StealthArrowWithWideTail,
        TaperedWithRoundedPoint
    }
    public enum BarStart
    {
        ScaleStart,
        Zero
    }
    public enum ShadingEnum
    {
        None,
        Simple,
        Real
    }
    public enum GlassEffect
    {
        None,
        Simple
    }
    public enum FrameStyle
    {
        None,
        Simple,
        Edged
    }
    /// <summary>
    /// Outline of a gauge's back frame (RDL 2008 FrameShape values).
    /// </summary>
    public enum FrameShape
    {
        Default,
        Circular,
        Rectangular,
        RoundedRectangular,
        AutoShape,
        /// <summary>
        /// The numbered shapes start here at 5: fifteen circular ones (5 to 19), then semicircular
        /// groups N, S, E and W of four each (20 to 35), then quarter-circular groups NE, NW, SE
        /// and SW of four each (36 to 51).
        /// </summary>
        CustomCircular1,
        CustomCircular2,
        CustomCircular3,
        CustomCircular4,
        CustomCircular5,
        CustomCircular6,
        CustomCircular7,
        CustomCircular8,
        CustomCircular9,
        CustomCircular10,
        CustomCircular11,
        CustomCircular12,
        CustomCircular13,
        CustomCircular14,
        CustomCircular15,
        CustomSemiCircularN1,
        CustomSemiCircularN2,
        CustomSemiCircularN3,
        CustomSemiCircularN4,
        CustomSemiCircularS1,
        CustomSemiCircularS2,
        CustomSemiCircularS3,
        CustomSemiCircularS4,
        CustomSemiCircularE1,
        CustomSemiCircularE2,
        CustomSemiCircularE3,
        CustomSemiCircularE4,
        CustomSemiCircularW1,
        CustomSemiCircularW2,
        CustomSemiCircularW3,
        CustomSemiCircularW4,
        CustomQuarterCircularNE1,
        CustomQuarterCircularNE2,
        CustomQuarterCircularNE3,
        CustomQuarterCircularNE4,
        CustomQuarterCircularNW1,
        CustomQuarterCircularNW2,
        CustomQuarterCircularNW3,
        CustomQuarterCircularNW4,
        CustomQuarterCircularSE1,
        CustomQuarterCircularSE2,
        CustomQuarterCircularSE3,
        CustomQuarterCircularSE4,
        CustomQuarterCircularSW1,
        CustomQuarterCircularSW2,
        CustomQuarterCircularSW3,
        CustomQuarterCircularSW4
    }
    /// <summary>
    /// Perspective is 1 here but 0 in ProjectionModeEnum, so converting between the two by number
    /// changes the meaning.
    /// </summary>
    public enum ProjectionMode
    {
        Oblique,
        Perspective
    }
    public enum CapStyle
    {
        RoundedDark,
        Rounded,
        RoundedLight,
        RoundedWithAdditinalTop,
        RoundedWithWideIndentation,
        FlattenedWithIndentation,
        FlattenedWithWideIndentation,
        RoundedGlossyWithIndentation,
        RoundedWithIndentation
    }
    public enum ProjectionModeEnum
    {
        Perspective,
        Orthographic
    }
    /// <summary>
    /// Its first seven members match PaletteEnum in name and number (0 to 6); Berry through Custom
    /// add 7 to 12, which have no counterpart in PaletteEnum.
    /// </summary>
    public enum Palette
    {
        Default,
        EarthTones,
        Excel,
        GrayScale,
        Light,
        Pastel,
        SemiTransparent,
        Berry,
        Chocolate,
        Fire,
        SeaGreen,
        BrightPastel,
        Custom
    }
    public enum PaletteEnum
    {
        Default,
        EarthTones,
        Excel,
        GrayScale,
        Light,
        Pastel,
        SemiTransparent
    }
    public enum PaletteHatchBehavior
    {
        Default,
        None,
        Always
    }
    public enum ResizeMode
    {
        AutoFit,
        None
    }
    public enum AntiAliasing
    {
        All,
        None,
        Text,
        Graphics
    }
    public enum LayoutEnum
    {
        Column,
        Row,
        Table
    }
    public enum DrawingStyleEnum
    {
        Cylinder,
        Cube
    }
    public enum ChartTypeEn
    {
        Column,
        Bar,
        Line,
        Pie,
        Scatter,
        Bubble,
        Area,
        Doughnut,
        Stock
    }
    public enum PlotTypeEn
    {
        Auto,
        Line
    }
    public enum LinearGaugeOrientation
    {
        Auto,
        Horizontal,
        Vertical
    }
    public enum RadialPointerType
    {
        Needle,
        Marker,
        Bar
    }
    public enum LinearPointerType
    {
        Marker,
        Bar,
        Thermometer
    }
    public enum BackgroundImagePositionEn
    {
        Default,
        Top,
        TopLeft,
        TopRight,
        Left,
        Center,
        Right,
        BottomRight,
        Bottom,
        BottomLeft
    }

    /// <summary>
    /// Repeat is 0, so an unset field reads Repeat, not Default (4).
    /// </summary>
    public enum BackgroundRepeatEn
    {
        Repeat,
        NoRepeat,
        RepeatX,
        RepeatY,
        Default,
        Fit,
        Clip
    }
    /// <summary>
    /// Rotate90 is 0 and None is 3, so an unset field allows 90-degree rotation.
    /// </summary>
    public enum AllowLabelRotation
    {
        Rotate90,
        Rotate30,
        Rotate45,
        None
    }
    /// <summary>
    /// Partial is 0 and therefore the default.
    /// </summary>
    public enum AllowOutSidePlotArea
    {
        Partial,
        True,
        False
    }
    public enum DataTypeEnum
    {
        Boolean,
        DateTime,
        Integer,
        Float,
        String
    }
    public enum Formula
    {
        None,
        Average,
        Linear,
        Max,
        Min,
        Median,
        OpenClose,
        Percentile,
        Variance,
        RateOfChange,
        Integral
    }
    public enum BreakLineType
    {
        Ragged,
        Straight,
        Wave,
        None
    }
    public enum LineSeparator
    {
        None,
        Line,
        ThickLine,
        DoubleLine,
        DashLine,
        DotLine,
        GradientLine,
        ThickGradientLine
    }
    public enum KeepWithGroup
    {
        None,
        Before,
        After
    }
    /// <summary>
    /// Same names as ShadingEnum in reverse order: Real is 0 here but 2 there, and None is 2 here
    /// but 0 there.
    /// </summary>
    public enum Shading
    {
        Real,
        Simple,
        None
    }
    public enum MarkerStyle
    {
        Triangle,
        Rectangle,
        Circle,
        Diamond,
        Trapezoid,
        Star,
        Wedge,
        Pentagon,
        None
    }

    public enum MimeTypeEn
    {
        BMP,
        JPG,
        GIF,
        PNG,
        XPNG
    }

    public enum DirectionEnum
    {
        Ascending,
        Descending
    }

    /// <summary>
    /// Equal is 0 up to TopN at 7; BottomN is set to 9, so 8 names no member, and TopPercent,
    /// BottomPercent, In and Between follow as 10 to 13.
    /// </summary>
    public enum OperatorEnum
    {
        Equal,
        Like,
        NotEqual,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        TopN,
        BottomN = 9,
        TopPercent,
        BottomPercent,
        In,
        Between
    }

    public enum LayoutDirection
    {
        LTR,
        RTL
    }

    /// <summary>
    /// Same names and numbers as the first ten members of ChartDataLabelPosition, which adds
    /// Outside as 10.
    /// </summary>
    public enum DataLabelPositionEnum
    {
        Auto,
        Top,
        TopLeft,
        TopRight,
        Left,
        Center,
        Right,
        BottomRight,
        Bottom,
        BottomLeft
    }

    /// <summary>
    /// Same twelve names as ChartLegendPosition in another order: 0 is TopLeft here and RightTop
    /// there, so a numeric cast between them moves the legend.
    /// </summary>
    public enum LegendPositionEnum
    {
        TopLeft,
        TopCenter,
        TopRight,
        LeftTop,
        LeftCenter,
        LeftBottom,
        RightTop,
        RightCenter,
        RightBottom,
        BottomRight,
        BottomCenter,
        BottomLeft
    }

    public enum ChartSeriesType
    {
        Column,
        Bar,
        Line,
        Shape,
        Scatter,
        Area,
        Range,
        Polar
    }

    /// <summary>
    /// Auto is 0 in this and the other Auto/True/False enums below, so an unset field of any of
    /// them reads Auto.
    /// </summary>
    public enum ChartGridLinesEnabled
    {
        Auto,
        True,
        False
    }

    public enum ChartTickMarksEnabled
    {
        Auto,
        True,
        False
    }

    public enum ChartTickMarksType
    {
        Outside,
        Inside,
        Cross,
        None
    }

    public enum ChartAxisLocation
    {
        Default,
        Opposite
    }

    public enum ChartAxisArrows
    {
        None,
        Triangle,
        SharpTriangle,
        Lines
    }

    public enum ChartAxisMargin
    {
        Auto,
        True,
        False
    }

    public enum IncludeZero
    {
        Auto,
        True,
        False
    }
    
    public enum ChartAxisVisible
    {
        Auto,
        True,
        False
    }

    public enum ChartAxisTitlePosition
    {
        Center,
        Near,
        Far
    }

    /// <summary>
    /// Plain is 0 and the default subtype.
    /// </summary>
    public enum ChartSeriesSubtype
    {
        Plain,
        Stacked,
        PercentStacked,
        Smooth,
        Stepped,
        Pie,
        ExplodedPie,
        Doughnut,
        ExplodedDoughnut,
        Funnel,
        Pyramid,
        Bubble,
        Candlestick,
        Stock,
        Bar,
        Column,
        BoxPlot,
        ErrorBar,
        Radar
    }

    public enum ChartBorderSkinType
    {
        None,
        Emboss,
        Raised,
        Sunken,
        FrameThin1,
        FrameThin2,
        FrameThin3,
        FrameThin4,
        FrameThin5,
        FrameThin6,
        FrameTitle1,
        FrameTitle2,
        FrameTitle3,
        FrameTitle4,
        FrameTitle5,
        FrameTitle6,
        FrameTitle7,
        FrameTitle8
    }

    public enum ChartDataLabelPosition
    {
        Auto,
        Top,
        TopLeft,
        TopRight,
        Left,
        Center,
        Right,
        BottomRight,
        Bottom,
        BottomLeft,
        Outside
    }

    public enum ChartLegendLayout
    {
        AutoTable,
        Column,
        Row,
        WideTable,
        TallTable
    }

    /// <summary>
    /// RightTop is listed first and so is the default legend position.
    /// </summary>
    public enum ChartLegendPosition
    {
        RightTop,
        TopLeft,
        TopCenter,
        TopRight,
        LeftTop,
        LeftCenter,
        LeftBottom,
        RightCenter,
        RightBottom,
        BottomRight,
        BottomCenter,
        BottomLeft
    }

    public enum ChartLegendReversed
    {
        Auto,
        True,
        False
    }

    /// <summary>
    /// TopCenter is first and so the default title position.
    /// </summary>
    public enum ChartTitlePosition
    {
        TopCenter,
        TopLeft,
        TopRight,
        LeftTop,
        LeftCenter,
        LeftBottom,
        RightTop,
        RightCenter,
        RightBottom,
        BottomRight,
        BottomCenter,
        BottomLeft
    }

    /// <summary>
    /// Uses a subset of ChartMarkerType names with the same numbers up to Cross (5), but Auto is 6
    /// here and 10 there.
    /// </summary>
    public enum MarkerTypeEnum
    {
        None,
        Square,
        Circle,
        Diamond,
        Triangle,
        Cross,
        Auto
    }
}
