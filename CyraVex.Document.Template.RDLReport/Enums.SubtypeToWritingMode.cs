namespace CyraVex.Document.Template.RDLReport
{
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
	
	public enum TextAntiAliasingQuality
	{
		/// <summary>
		/// High is first and so is the default value 0, not SystemDefault.
		/// </summary>
		High,
		Normal,
		SystemDefault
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

	public enum TextOrientation
	{
		/// <summary>
		/// Auto is value 0, so an unset orientation is Auto. Stacked here is a text orientation,
		/// separate from SubtypeEn.Stacked.
		/// </summary>
		Auto,
		Horizontal,
		Rotated90,
		Rotated270,
		Stacked
	}

	public enum ThermometerStyle
	{
		/// <summary>
		/// Standard is value 0 and so the default style.
		/// </summary>
		Standard,
		Flask
	}

	public enum TickMarkShape
	{
		/// <summary>
		/// Rectangle is first and so is the default value 0, while None is last with value 8.
		/// </summary>
		Rectangle,
		Triangle,
		Circle,
		Diamond,
		Trapezoid,
		Star,
		Wedge,
		Pentagon,
		None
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
		/// Center is first and so is the default value 0, ahead of Near and Far.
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
		/// The name is spelled ToogleImageState. It is a separate type from the RDL2005 enum of the
		/// same name, so values must be cast or mapped between the two.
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
