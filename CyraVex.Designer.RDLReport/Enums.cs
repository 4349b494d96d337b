using System;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Pages and parts the style dialog shows: Font, Border, Fill and Image ask for a page, the
	/// Without* flags take a part away.
	/// </summary>
	[Flags]
	public enum StylePropertiesTabsEn
	{
		Font = 1,
		Border = 2,
		Fill = 4,
		Image = 8,
		OnlyDefault = 16,
		WithoutMargins = 32,
		WithoutAligning = 64,
		WithoutFontButVerticalAligning = 128,
		WithoutExpressionColors = 256,
		WithoutGradient = 512,
		WithTransparentLines = 1024
	}

	[Flags]
	public enum StylePropertiesOptions
	{
		NONE = 0,
		ShowLanguage = 1
	}

	/// <summary>
	/// How a wizard sums a field; the names are stored in the wizard data.
	/// </summary>
	public enum AggregationType
	{
		Value,
		Sum,
		Avg,
		Min,
		Max,
		Count
	}
}
