using System.Xml;
using CyraVex.Types.Format;

namespace CyraVex.Document.Template.DataSpace
{
	/// <summary>
	/// The display format of a data column, stored as an "Item" of the data space's DefaultFormat
	/// element under the column's name.
	/// </summary>
	public sealed class ColumnUIFormat : UIFormat
	{
		public ColumnUIFormat(DataColumn column)
			: base(column.Name)
		{
		}

		public ColumnUIFormat(XmlReader xml)
			: base(xml)
		{
		}
	}
}
