/*
 * Converts a group column level between a number and its text in the property grid. Typed values
 * below 1 are raised to 1, and text that is not a number leaves the level unchanged.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace CyraVex.Document.Template.Dashboard.Item.Table.Design
{
	public class TableGroupColumnLevelConverter : System.ComponentModel.TypeConverter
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
			if (value != null) { return value.ToString(); }
			// A null value converts to null rather than to an empty string.
			return null;
		}

		/// <include file="TypeConverter.xml" path='TypeConverter/GetProperties/Method/*'/>
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
		{
			return sourceType == typeof(string);
		}
		
		/// <include file="TypeConverter.xml" path='TypeConverter/GetProperties/Method/*'/>
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value != null)
			{
				int v = 0;
				if (int.TryParse(value.ToString(), out v))
				{
					// Example: "0" or "-3" becomes 1, and "4" stays 4.
					return v < 1 ? 1 : v;
				}
			}
			// Null input, or text that int.TryParse rejects, returns the property's current value,
			// so the edit is dropped.
			return context.PropertyDescriptor.GetValue(context.Instance);
		}

		#endregion
	}
}
