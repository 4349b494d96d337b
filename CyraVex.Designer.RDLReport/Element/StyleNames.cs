using System;
using System.Collections.Generic;
using System.Drawing;

namespace CyraVex.Designer.RDLReport.Element
{
	/// <summary>
	/// The values offered in the style combo boxes: named colours and sizes in points. The first
	/// border width and the fifth marker size are the defaults the dialogs fall back to.
	/// </summary>
	public static class StyleNames
	{
		public static readonly string[] ColorNames = GetColorNames();
		public static readonly string[] FontSizeNames = { "8pt", "9pt", "10pt", "11pt", "12pt", "14pt", "16pt", "18pt", "20pt", "22pt", "24pt", "26pt", "28pt", "36pt", "48pt", "72pt" };
		public static readonly string[] BorderWidthNames = { "1pt", "2pt", "3pt", "4pt", "5pt", "6pt" };
		public static readonly string[] PaddingSizeNames = { "0pt", "1pt", "2pt", "3pt", "4pt", "5pt", "6pt", "8pt", "10pt" };
		public static readonly string[] MarkerSizeNames = { "1pt", "2pt", "3pt", "4pt", "5pt", "6pt", "7pt", "8pt", "9pt", "10pt" };

		static string[] GetColorNames()
		{
			List<string> names = new List<string>();
			foreach (KnownColor known in Enum.GetValues(typeof(KnownColor)))
			{
				if (!Color.FromKnownColor(known).IsSystemColor)
					names.Add(known.ToString());
			}
			return names.ToArray();
		}
	}

	public enum TablixWizardType
	{
		None,
		TableWizard,
		MatrixWizard,
		ListWizard
	}

	/// <summary>
	/// Where a cell of a matrix stands.
	/// </summary>
	public enum MatrixCellTypeEnum
	{
		None,
		Corner,
		ColumnHeader,
		RowHeader,
		ColumnGrouping,
		ColumnGroupingTotal,
		RowGrouping,
		RowGroupingTotal,
		Detail
	}

	public enum TableRowTypeEnum
	{
		TableHeader,
		GroupHeader,
		TableDetails,
		GroupFooter,
		TableFooter
	}

	/// <summary>
	/// What a mouse press on the layout does to the selection.
	/// </summary>
	public enum SelectionModeEnum
	{
		Empty,
		Select,
		AddSelection,
		ChangeSelection,
		LiveOrSelectNew
	}

	public enum ReportPartEnum
	{
		Header,
		Body,
		Footer
	}

	/// <summary>
	/// The part of a report a wizard style is made for.
	/// </summary>
	public enum ReportElementType
	{
		Title,
		Header,
		Group,
		Details
	}
}
