using System;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
	/// <summary>
	/// The style of a gradient background. EN Definitive
	/// </summary>
	public enum BackgroundGradientTypeEnum
	{
		/// <summary>
		/// No gradient
		/// </summary>
		None,
		/// <summary>
		/// Left edge to right edge
		/// </summary>
		LeftRight,
		/// <summary>
		/// Top edge to bottom edge
		/// </summary>
		TopBottom,
		/// <summary>
		/// Center to edges
		/// </summary>
		Center,
		/// <summary>
		/// Upper-left corner to lower-right corner
		/// </summary>
		DiagonalLeft,
		/// <summary>
		/// Upper-right corner to lower-left corner
		/// </summary>
		DiagonalRight,
		/// <summary>
		/// Left edge and right edge to center
		/// </summary>
		HorizontalCenter,
		/// <summary>
		/// Top edge and bottom edge to center
		/// </summary>
		VerticalCenter
	}

	public enum BackgroundRepeatEn
	{
		Repeat,
		NoRepeat,
		RepeatX,
		RepeatY
	}


	/// <summary>
	/// Boolean with AUTO value
	/// </summary>
	public enum BooleanEnum
	{
		/// <summary>
		/// The declaration order gives False 0, True 1 and Auto 2, so default(BooleanEnum) is
		/// False, not Auto.
		/// </summary>
		False,
		True,
		Auto
	}
	/// <summary>
	/// The border style. EN Definitive
	/// </summary>
	public enum BorderStyleEnum
	{
		/// <summary>
		/// NotSet is last and so has value 10, while the default value 0 is None. An uninitialised
		/// border style therefore reads as None rather than NotSet.
		/// </summary>
		None, Dotted, Dashed, Solid, Double, Groove, Ridge, Inset, WindowInset, Outset, NotSet
	}
	
	/// <summary>
	/// Chart types. EN Definitive 
	/// </summary>
	public enum ChartTypeEn
	{
		//Chart types 
		/// <summary>
		/// Vertical bar chart composed of discrete blocks.
		/// </summary>
		Column,
		/// <summary>
		/// Horizontal bar chart composed of discrete blocks.
		/// </summary>
		Bar,
		/// <summary>
		/// Chart composed of lines joining a small object representing a category value.
		/// </summary>
		Line,
		/// <summary>
		/// Circular chart divided into pie slices representing category values.
		/// </summary>
		Pie,
		/// <summary>
		/// 	Chart of (normally two-dimensional) series performed as small objects and no interconnecting lines.
		/// </summary>
		Scatter,
		/// <summary>
		/// Scatter chart where a three-dimensional series controls the size of the performed objects.
		/// </summary>
		Bubble,
		/// <summary>
		/// Chart composed of lines joining a small object representing a category value.
		/// </summary>
		Area,
		/// <summary>
		/// Circular chart divided into block segments representing category values.
		/// </summary>
		Doughnut,
		/// <summary>
		/// Chart comprised of a range between two value series
		/// </summary>
		Stock
	}

	/// <summary>
	/// Explains how the system interprets a commandtext
	/// </summary>
	public enum CommandTypeEnum
	{
		/// <summary>
		/// Text is first and so is the value 0 and the default when no command type is set.
		/// </summary>
		Text,
		StoredProcedure,
		TableDirect
	}

	/// <summary>
	/// Indicates whether the data element should be included in the XML for the dataset.
	/// </summary>
	public enum DataElementOutputEnum
	{
		/// <summary>
		/// Output
		/// </summary>
		Output,
		/// <summary>
		/// NoOutput
		/// </summary>
		NoOutput
	}
	/// <summary>
	/// Used to determine field name
	/// </summary>
	public enum DataElementStyleEnum
	{
		/// <summary>
		/// Auto
		/// </summary>
		Auto,
		/// <summary>
		/// AttributeNormal
		/// </summary>
		AttributeNormal,
		/// <summary>
		/// ElementNormal
		/// </summary>
		ElementNormal
	}
	/// <summary>
	/// Position of a data label
	/// </summary>
	public enum DataLabelPositionEnum
	{
		/// <summary>
		/// Auto is value 0 and so the default position. The blank lines do not affect numbering:
		/// BottomRight is 7, Bottom 8 and BottomLeft 9.
		/// </summary>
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
	/// Data Providers
	/// </summary>
	public enum DataProviderEn 
	{
		SQL,
		/// <summary>
		/// Setting OLEDB to 2 leaves 1 unused, so the members after it count on from there: OLEDB
		/// 2, ODBC 3, Oracle 4, DB2 5, XML 6. Code that stores or casts these as integers relies on
		/// those values, and 1 casts to no named member.
		/// </summary>
		OLEDB = 2,
		ODBC,
		Oracle,
		DB2,
		XML
	}
	/// <summary>
	/// Indicates the expected data type. 
	/// </summary>
	public enum DataTypeEnum
	{
		/// <summary>
		/// The members number from 0 in the order shown. Reordering them changes any stored or cast
		/// integer values.
		/// </summary>
		Boolean,
		DateTime,
		Integer,
		Float,
		String
	}
	/// <summary>
	/// Used to determine sort direction
	/// </summary>
	public enum DirectionEnum
	{
		Ascending, Descending
	}
	/// <summary>
	/// Used to determine drawing style
	/// </summary>
	public enum DrawingStyleEnum
	{
		/// <summary>
		/// Uses one series value to determine the size of a cylinder.
		/// </summary>
		Cylinder, 
		/// <summary>
		/// Uses one series value to determine the size of a cube
		/// </summary>
		Cube
	}
	/// <summary>
	/// Font style. EN Definitive
	/// </summary>
	public enum FontStyleEnum
	{
		/// <summary>
		/// Normal text.
		/// </summary>
		Normal,
		/// <summary>
		/// Italic text.
		/// </summary>
		Italic
	}
	/// <summary>
	/// Style of the font (how thick it is drawn). EN Definitive
	/// </summary>
	public enum FontWeightEnum
	{
		/// <summary>
		/// The values start at 1, so default(FontWeightEnum), an uninitialised field or a cast of 0
		/// gives a value that is neither Normal nor Bold. Enum.IsDefined returns false for it.
		/// </summary>
		Normal = 1,
		Bold = 2
	}
	/// <summary>
	/// Places the items in the table column by column(merge horizontal), 
	/// row by row (merge vertical) or merge both ways.
	/// </summary>
	public enum LayoutEnum
	{
		/// <summary>
		/// Column is value 0 and so the default layout.
		/// </summary>
		Column,
		Row,
		Table
	}
	/// <summary>
	/// Describes the position of the chart legend within the chart's bounds. 
	/// EN Definitive
	/// </summary>
	public enum LegendPositionEnum
	{
		/// <summary>
		/// The order is not one clockwise path round the chart, since the bottom members run right
		/// to left. Integer values follow this order, with TopLeft 0 and BottomLeft 11.
		/// </summary>
		TopLeft, TopCenter, TopRight, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, BottomRight, BottomCenter, BottomLeft
	}
	
	/// <summary>
	/// Describes the vertical location of the title. EN Definitive
	/// </summary>
	public enum LocationEnum
	{
		/// <summary>
		/// Positions the group labels to the left of the bars
		/// </summary>
		Left,
		/// <summary>
		/// These three have no summaries of their own and number on from Left as 1, 2 and 3.
		/// </summary>
		Top,
		Right,
		Bottom
	}
	/// <summary>
	/// Marker Type EN Definitive
	/// </summary>
	public enum MarkerTypeEnum
	{
		/// <summary>
		/// Auto is last with value 6, while the default value 0 is None, so an unset marker type
		/// reads as None.
		/// </summary>
		None, Square, Circle, Diamond, Triangle, Cross, Auto
	}
	/// <summary>
	/// Mime Types
	/// </summary>
	public enum MimeTypeEn 
	{
		/// <summary>
		/// The names are enum identifiers only. Any text form needed for output has to be mapped
		/// elsewhere, as the member name is not a MIME string.
		/// </summary>
		BMP,
		JPG,
		GIF,
		PNG,
		XPNG
	}
	
	/// <summary>
	/// Specifies the comparative operation used to evaluate the item against the 
	/// Filter/Values set. EN Definitive
	/// </summary>
	public enum OperatorEnum
	{
		/// <summary>
		/// Equal
		/// </summary>
		Equal,
		/// <summary>
		/// Like
		/// </summary>
		Like,
		/// <summary>
		/// Not Equal
		/// </summary>
		NotEqual,
		/// <summary>
		/// Greater Than
		/// </summary>
		GreaterThan,
		/// <summary>
		/// Greater Than Or Equal
		/// </summary>
		GreaterThanOrEqual,
		/// <summary>
		/// Less Than
		/// </summary>
		LessThan,
		/// <summary>
		/// Less Than Or Equal
		/// </summary>
		LessThanOrEqual,
		/// <summary>
		/// Top N
		/// </summary>
		TopN,
		/// <summary>
		/// Bottom N
		/// </summary>
		BottomN = 9,
		/// <summary>
		/// Top N %
		/// </summary>
		TopPercent,
		/// <summary>
		/// Bottom N %
		/// </summary>
		BottomPercent,
		/// <summary>
		/// In
		/// </summary>
		In,
		/// <summary>
		/// Between
		/// </summary>
		Between
	}
	
	/// <summary>
	/// Default, Earth Tones, Excel, GrayScale, Light, Pastel, SemiTransparent
	/// </summary>
	public enum PaletteEnum
	{
		/// <summary>
		/// Default is value 0, so an unset palette field already holds Default.
		/// </summary>
		Default,
		EarthTones,
		Excel,
		GrayScale,
		Light,
		Pastel,
		SemiTransparent
	}
	public enum PlotTypeEn 
	{
		/// <summary>
		/// Auto is value 0 and so the default plot type.
		/// </summary>
		Auto,
		Line
	}
	/// <summary>
	/// If position is after, the corresponding expression will be 
	/// added to the aggregate value and then the variable will be updated.
	/// </summary>
	public enum PositionEnum
	{
		/// <summary>
		/// Before is value 0 and so the default.
		/// </summary>
		Before,
		After
	}
	/// <summary>
	/// Specifies the way to project three-dimensional graphics onto a 
	/// two-dimensional image
	/// </summary>
	public enum ProjectionModeEnum
	{
		/// <summary>
		/// Projects three-dimensional objects onto the surface of a plane, 
		/// providing the viewer with a sense of depth.
		/// </summary>
		Perspective,
		/// <summary>
		/// Projects three-dimensional objects onto the surface of a plane. 
		/// No sense of depth is provided to the viewer.
		/// </summary>
		Orthographic
	}
	/// <summary>
	/// Specifies the type of shading to apply when drawing 
	///	three-dimensional graphics.
	/// </summary>
	public enum ShadingEnum
	{
		/// <summary>
		/// None has no summary. It is value 0, so an unset shading field means no shading.
		/// </summary>
		None,
		/// <summary>
		/// Flat shading.
		/// </summary>
		Simple,
		/// <summary>
		/// Realistic shading.
		/// </summary>
		Real
	}
	/// <summary>
	/// Sizing type for image. EN Definitive
	/// </summary>
	public enum SizingEnum
	{
		/// <summary>
		/// Size the report item to fit the aspect ratio defined by 
		/// the width and height of the image.
		/// </summary>
		AutoSize,
		/// <summary>
		/// Size the image to fit in the report items size.
		/// </summary>
		Fit,
		/// <summary>
		/// Size the image to fix the report item while maintaining the 
		/// original aspect ratio.
		/// </summary>
		FitProportional,
		/// <summary>
		/// Displays the image in its original size, clipping it if the image 
		/// size is greater than the report item size.
		/// </summary>
		Clip
	}
	/// <summary>
	/// External, Embedded, Database
	/// </summary>
	public enum SourceEnum
	{
		/// <summary>
		/// External is value 0 and so the default source when none is set.
		/// </summary>
		External,
		Embedded,
		Database
	}
	/// <summary>
	/// Chart subtypes. EN Definitive
	/// </summary>
	public enum SubtypeEn 
	{
		//Chart subtypes
		/// <summary>
		/// Category values are independently performed in each series.
		/// </summary>
		Plain,
		/// <summary>
		/// Category values are performed cumulatively. Stacked column chart.
		/// </summary>
		Stacked,
		/// <summary>
		/// Category values are performed as a percentage of the total category value. 
		/// Stacked column chart.
		/// </summary>
		PercentStacked,
		/// <summary>
		/// 	Smooth line with no connecting axis.
		/// </summary>
		Smooth,
		/// <summary>
		/// 	Pie chart slightly separate from the other pie slices.
		/// </summary>
		Exploded,
		/// <summary>
		/// 	Line with minimal objects.
		/// </summary>
		Line,
		/// <summary>
		/// 	Smooth line with minimal objects and no connecting axis.
		/// </summary>
		SmoothLine,
		/// <summary>
		/// 	Stock chart showing high, low and close.
		/// </summary>
		HighLowClose,
		/// <summary>
		/// 	Stock chart showing high, low and close including the opening value.
		/// </summary>
		OpenHighLowClose,
		/// <summary>
		/// 	Stock candlestick chart.
		/// </summary>
		Candlestick
	}
	/// <summary>
	/// Specifies the horizontal aligment of text within list. EN Definitive
	/// </summary>
	public enum TextAlignEnum
	{
		/// <summary>
		/// Left
		/// </summary>
		Left,
		/// <summary>
		/// Center
		/// </summary>
		Center,
		/// <summary>
		/// Right
		/// </summary>
		Right,
		/// <summary>
		/// General
		/// </summary>
		General
	}

	/// <summary>
	/// Specifies the kind of text decoration that text can have. EN Definitive
	/// </summary>
	public enum TextDecorationEnum
	{
		/// <summary>
		/// Text has a line under it.
		/// </summary>
		Underline,
		///<summary>
		/// Text has a line through it.
		/// </summary>
		LineThrough = 2,
		///<summary>
		/// No text decoration added to text.
		/// </summary>
		None
	}
	
	/// <summary>
	/// Left to Right; Right to Left. EN Definitive
	/// </summary>
	public enum TextDirectionEnum
	{
		/// <summary>
		/// LTR is value 0 and so the default direction.
		/// </summary>
		LTR, RTL
	}
	/// <summary>
	/// Defines the style and placement of chart axis tick marks. EN Definitive
	/// </summary>
	public enum TickMarksEnum
	{
		/// <summary>
		/// No tick mark
		/// </summary>
		None,
		/// <summary>
		/// Draw tick marks inside the plot area.
		/// </summary>
		Inside,
		/// <summary>
		/// Draw tick marks outside the plot area.
		/// </summary>
		Outside,
		/// <summary>
		/// Draw tickmarks crossing the axis.
		/// </summary>
		Cross
	}
	
	/// <summary>
	/// Describes the horizontal position of the title. EN Definitive
	/// </summary>
	public enum TitlePositionEnum
	{
		/// <summary>
		/// Center is first and so is the default value 0, although it is the middle position.
		/// </summary>
		Center,
		Near,
		Far
	}
	/// <summary>
	/// States of toggle image. EN Definitive 
	/// </summary>
	public enum ToogleImageState
	{
		/// <summary>
		/// The name is spelled ToogleImageState. Uses elsewhere must match that spelling.
		/// </summary>
		Collapsed,Expanded,Expression,None
	}
	public enum UnicodeBiDiEnum
	{
		Normal,
		Embed,
		/// <summary>
		/// The underscore is part of the identifier. Its text form, from ToString, is
		/// "BiDi_Override".
		/// </summary>
		BiDi_Override
	}
	public enum VerticalAlignEnum
	{
		/// <summary>
		/// Top is value 0 and so the default alignment.
		/// </summary>
		Top,
		Middle,
		Bottom
	}
	public enum WritingModeEnum
	{
		/// <summary>
		/// LrTb is value 0 and so the default writing mode.
		/// </summary>
		LrTb,
		TbRl
	}

}
