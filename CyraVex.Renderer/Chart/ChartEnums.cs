namespace CyraVex.Renderer.Chart
{
    /// <summary>What a serie draws: its values, or its values split into details (absolute or normalised to 100%)</summary>
    public enum SerieValueEnum
    {
        Value, none = Value, Absolute = Value,
        Details, detail = Details, Both = Details,
        NormalizedDetails, normalized = NormalizedDetails, Relative = NormalizedDetails
    }

    public enum ChartSeriesTypeEnum { Bar, BarClustered, Line, LineSpline, Area, AreaSpline, AverageOver_Total }

    /// <summary>The part of a drawn chart a RendererEventItem (hit area) stands for</summary>
    public enum RendererEventItemEnum
    {
        Canvas, Background, ChartArea, Plot, Title, Legend, Element, Ratio, ChartRoy, CurrentCategory,
        CategoryAxis, SerieAxis, AxisX, AxisY, XAxis, YAxis, XAxisTitle, YAxisValue
    }

    /// <summary>Point labels of a serie: flags, solid labels and/or the detail labels</summary>
    [System.Flags]
    public enum LabelPresentationEnum
    {
        none = 0, Hide = none,
        Solid = 1, solid = Solid, Show = Solid,
        DetailsOnly = 2, details = DetailsOnly,
        solidPlusDetails = Solid | DetailsOnly
    }

    public enum ShadowStyle { None, Uniform, UniformShadow = Uniform, Gradual }

    public enum TitleAlignment { Left, Near = Left, Middle, Right }

    /// <summary>What the label of a pie slice shows</summary>
    public enum SliceLabelEnum { None, Label, Value, Percent, Detail }

    /// <summary>How pies that do not fit are scrolled (none are scrolled by this renderer yet)</summary>
    public enum ScrollType { }

    /// <summary>Point label values: as they are, or as a percentage</summary>
    public enum PointLabelPropertiesEnum { Value, Absolute = Value, Percent, Relative = Percent }

    /// <summary>Colour of the edges of pie slices</summary>
    public enum EdgeColorType { Contrast }

    /// <summary>Edge of an area serie: continuous over empty values, or cut at them</summary>
    public enum EdgeLineEnum { Continuous, continious = Continuous, cut }

    /// <summary>Line of a serie; the values are those of System.Drawing.Drawing2D.DashStyle</summary>
    public enum LineStyleEnum { Solid, solid = Solid, dash, dot, dashdot, dashdotdot }
}

namespace CyraVex.Renderer.Chart.Base
{
    public enum DockPositionEnum { Default, Top, Bottom, Left, Right }
}
