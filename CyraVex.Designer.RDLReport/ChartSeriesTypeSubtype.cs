/*
 * Defines a fixed catalogue of chart series variants, each pairing a series type and subtype from
 * the template layer with a drawing style, a 3D flag, a clustered flag, a name string and a
 * comma-separated list of data fields. The struct is a plain record whose constructor copies its
 * seven arguments into public fields. The static Types array is built once for the type, no later
 * than the first read of Types, and holds every variant the catalogue offers. Several entries
 * share one type and subtype, so code picking an entry must also compare DrawingStyle, D3 and
 * Clustered to single one out.
 */
using System;

namespace CyraVex.Designer.RDLReport
{
    /// <summary>
    /// Value type with mutable public fields, so reading an entry out of Types into a local yields
    /// an independent copy, and changing that copy leaves the table untouched.
    /// default(ChartSeriesTypeSubtype) has null in all three string fields, unlike the table rows,
    /// none of which holds null.
    /// </summary>
    public struct ChartSeriesTypeSubtype
    {
        /// <summary>
        /// Main series category; Types groups its rows by this value in the order Column, Line,
        /// Shape, Bar, Area, Range, Scatter, Polar.
        /// </summary>
        public CyraVex.Document.Template.RDLReport.ChartSeriesType Type;
        /// <summary>
        /// Variant within Type, but this field alone does not identify a row: Column with Plain
        /// appears five times in Types, and those rows differ only in DrawingStyle, D3 and
        /// Clustered.
        /// </summary>
        public CyraVex.Document.Template.RDLReport.ChartSeriesSubtype Subtype;
        /// <summary>
        /// Extra shape modifier. In Types it is the empty string for most rows, and it is
        /// "Cylinder" only for some Column and Bar rows, all of which also have D3 set. Table rows
        /// mark "no style" with "" rather than null, so compare by string equality.
        /// </summary>
        public string DrawingStyle;
        /// <summary>
        /// True for three-dimensional variants. Many two-dimensional rows have a 3D twin that
        /// differs only in this flag and in a "3D" suffix on FileName, e.g. ColumnStacked and
        /// ColumnStacked3D, or ScatterBubble and ScatterBubble3D.
        /// </summary>
        public bool D3;
        /// <summary>
        /// In Types this is true in exactly four rows, each a Plain Column or Bar entry with D3
        /// also true, with and without "Cylinder"; no two-dimensional row is clustered.
        /// </summary>
        public bool Clustered;
        /// <summary>
        /// Name string that is distinct for every row of Types, built by joining type, subtype and
        /// modifiers in a fixed order. For example, Column, Plain, D3 true, Clustered true and
        /// DrawingStyle "Cylinder" give "ColumnPlain3DClusteredCylinder". Because it is unique, it
        /// tells rows apart where Type and Subtype cannot.
        /// </summary>
        public string FileName;
        /// <summary>
        /// Comma-separated data field names with no spaces. Most rows use "X,Y". Scatter Bubble
        /// adds Size, and Range rows use High and Low, with Stock and Candlestick adding Start and
        /// End. ErrorBar keeps Y beside High and Low, and BoxPlot carries seven names. Splitting on
        /// ',' gives the list, e.g. "X,High,Low" yields three fields.
        /// </summary>
        public string Fields;

        /// <summary>
        /// Copies each argument into the field of the same name without any checks, so null strings
        /// or any mix of enum values and flags are accepted; the only consistency between fields
        /// comes from the values written into Types.
        /// </summary>
        public ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType type, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype subtype,
            string drawingStyle, bool d3, bool clustered, string fileName, string fields)
        {
            this.Type = type;
            this.Subtype = subtype;
            this.DrawingStyle = drawingStyle;
            this.D3 = d3;
            this.Clustered = clustered;
            this.FileName = fileName;
            this.Fields = fields;
        }

        /// <summary>
        /// Static and writable, and its elements are structs stored inline in the array, so
        /// Types[i].D3 = true changes the shared table itself, whereas var e = Types[i] works on a
        /// copy. To find one variant, match Type, Subtype, DrawingStyle, D3 and Clustered together.
        /// For example, Bar, Stacked, "Cylinder", true, false matches only the BarStacked3DCylinder
        /// row, while dropping DrawingStyle from the match would also hit BarStacked3D. Within most
        /// type groups the 2D rows come first, then 3D, then Cylinder where present, but the Shape
        /// group interleaves each 2D row with its 3D twin.
        /// </summary>
        public static ChartSeriesTypeSubtype[] Types = new ChartSeriesTypeSubtype[]
		{
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Column, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "", false, false,	"ColumnPlain", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Column, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Stacked, "", false, false, "ColumnStacked", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Column, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.PercentStacked, "", false, false, "ColumnPercentStacked", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Column, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "", true, false, "ColumnPlain3D", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Column, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Stacked, "", true, false, "ColumnStacked3D", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Column, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.PercentStacked, "", true, false, "ColumnPercentStacked3D", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Column, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "", true, true, "ColumnPlain3DClustered", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Column, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "Cylinder", true, false, "ColumnPlain3DCylinder", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Column, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Stacked, "Cylinder", true, false, "ColumnStacked3DCylinder", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Column, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.PercentStacked, "Cylinder", true, false, "ColumnPercentStacked3DCylinder", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Column, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "Cylinder", true, true, "ColumnPlain3DClusteredCylinder", "X,Y"),			
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Line, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "", false, false, "LinePlain", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Line, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Smooth, "", false, false, "LineSmooth", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Line, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Stepped, "", false, false, "LineStepped", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Line, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "", true, false, "LinePlain3D", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Shape, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "", false, false, "ShapePlain", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Shape, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Pie, "", false, false, "ShapeExplodedPie", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Shape, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "", true, false, "ShapePlain3D", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Shape, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Pie, "", true, false, "ShapeExplodedPie3D", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Shape, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Doughnut, "", false, false, "ShapeDoughnut", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Shape, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.ExplodedDoughnut, "", false, false, "ShapeExplodedDoughnut", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Shape, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Funnel, "", false, false, "ShapeFunnel", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Shape, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Funnel, "", true, false, "ShapeFunnel3D", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Shape, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Pyramid, "", false, false, "ShapePyramid", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Shape, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Pyramid, "", true, false, "ShapePyramid3D", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Bar, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "", false, false, "BarPlain", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Bar, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Stacked, "", false, false, "BarStacked", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Bar, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.PercentStacked, "", false, false, "BarPercentStacked", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Bar, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "", true, false, "BarPlain3D", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Bar, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Stacked, "", true, false, "BarStacked3D", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Bar, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.PercentStacked, "", true, false, "BarPercentStacked3D", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Bar, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "", true, true, "BarPlain3DClustered", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Bar, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "Cylinder", true, false, "BarPlain3DCylinder", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Bar, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Stacked, "Cylinder", true, false, "BarStacked3DCylinder", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Bar, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.PercentStacked, "Cylinder", true, false, "BarPercentStacked3DCylinder", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Bar, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "Cylinder", true, true, "BarPlain3DClusteredCylinder", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Area, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "", false, false, "AreaPlain", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Area, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Smooth, "", false, false, "AreaSmooth", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Area, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Stacked, "", false, false, "AreaStacked", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Area, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.PercentStacked, "", false, false, "AreaPercentStacked", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Area, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "", true, false, "AreaPlain3D", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Area, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Smooth, "", true, false, "AreaSmooth3D", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Area, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Stacked, "", true, false, "AreaStacked3D", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Area, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.PercentStacked, "", true, false, "AreaPercentStacked3D", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Range, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "", false, false, "RangePlain", "X,High,Low"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Range, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Smooth, "", false, false, "RangeSmooth", "X,High,Low"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Range, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Column, "", false, false, "RangeColumn", "X,High,Low"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Range, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Bar, "", false, false, "RangeBar", "X,High,Low"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Range, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Stock, "", false, false, "RangeStock", "X,High,Low,Start,End"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Range, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Candlestick, "", false, false, "RangeCandleStick", "X,High,Low,Start,End"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Range, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.ErrorBar, "", false, false, "RangeErrorBar", "X,Y,High,Low"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Range, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.BoxPlot, "", false, false, "RangeBoxPlot", "X,High,Low,Start,End,Mean,Median"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Scatter, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "", false, false, "ScatterPlain", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Scatter, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Bubble, "", false, false, "ScatterBubble", "X,Y,Size"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Scatter, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Bubble, "", true, false, "ScatterBubble3D", "X,Y,Size"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Polar, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Plain, "", false, false, "PolarPlain", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Polar, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Radar, "", false, false, "PolarRadar", "X,Y"),
			new ChartSeriesTypeSubtype(CyraVex.Document.Template.RDLReport.ChartSeriesType.Polar, CyraVex.Document.Template.RDLReport.ChartSeriesSubtype.Radar, "", true, false, "PolarRadar3D", "X,Y")
        };
    }
}
