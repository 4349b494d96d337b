/*
 * Shows an array of TableColumn in the property grid as its element count, for example "3" for
 * three columns. It gives no conversion from text, so the count cannot be typed in to resize the
 * array. Any other behaviour comes from SimpleBaseConverter.Array.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;

namespace CyraVex.Document.Template.Dashboard.Item.Table.Design
{
    public class TableColumnArrayConverter : CyraVex.Types.Attribute.SimpleBaseConverter.Array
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
			// A null array is shown as "0".
			if (value != null) { return ((TableColumn[])value).Length.ToString(); }
			return 0.ToString();
		}
		
		/// <include file="TypeConverter.xml" path='TypeConverter/GetProperties/Method/*'/>
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
		{
			// Declines every source type, so typed text is never converted back into columns.
			return false;
		}
		
		#endregion
	}
}
