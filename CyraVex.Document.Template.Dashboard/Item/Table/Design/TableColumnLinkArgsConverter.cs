/*
 * Shows a DataSpaceDimension array in the property grid as a comma-separated list of each
 * dimension's Text; for example, two dimensions with texts "Region" and "Year" give "Region,
 * Year". A null array and an empty array both show as an empty string. Only conversion to string
 * is declared here.
 */
using System;
using System.Text;
using CyraVex.Document.Template.Dashboard.Data.Def;

namespace CyraVex.Document.Template.Dashboard.Item.Table.Design
{
	public class TableColumnLinkArgsConverter : System.ComponentModel.TypeConverter
	{
		#region Methods

		/// <include file="TypeConverter.xml" path='TypeConverter/GetProperties/Method/*'/>
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
		{
			return destinationType == typeof(string);
		}

		/// <include file="TypeConverter.xml" path='TypeConverter/GetProperties/Method/*'/>
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			if (value != null)
			{
				DataSpaceDimension[] dims = (DataSpaceDimension[])value;
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < dims.Length; i++)
				{
					// Puts the separator before every element except the first, so the list has no
					// trailing comma.
					if (i != 0)
					{
						sb.Append(", ");
					}

					sb.Append(dims[i].Text);
				}
				return sb.ToString();
			}
			return string.Empty;
		}

		#endregion
	}
}
