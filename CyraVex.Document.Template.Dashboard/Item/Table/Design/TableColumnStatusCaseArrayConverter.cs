/*
 * Shows a TableColumnStatusCase array in the property grid as its element count, and resizes it
 * when a new count is typed. ConvertFrom builds an array of the requested length and keeps the
 * existing elements by position. Slots left empty get new sub items created by the owning table
 * item's factory.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;

namespace CyraVex.Document.Template.Dashboard.Item.Table.Design
{
    public class TableColumnStatusCaseArrayConverter : CyraVex.Types.Attribute.SimpleBaseConverter.Array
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
			// A null array displays as "0"; otherwise the display is the array length.
			if (value != null) { return ((TableColumnStatusCase[])value).Length.ToString(); }
			return 0.ToString();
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
				int count = -1;
				// Non-numeric or negative text skips the rebuild, and the current value is
				// returned; "0" yields an empty array.
				if (int.TryParse(value.ToString(), out count) && count >= 0)
				{
					TableColumnStatusCase[] sp = new TableColumnStatusCase[count];
					TableColumnStatusCase[] old = (TableColumnStatusCase[])context.PropertyDescriptor.GetValue(context.Instance);
					if (old != null)
					{
						// Example: shrinking from 4 to 2 keeps the first two elements; growing
						// from 1 to 3 keeps one and creates two.
						Array.Copy(old, sp, Math.Min(old.Length, sp.Length));
					}

					for (int i = 0; i < sp.Length; i++)
					{
						if (sp[i] == null)
						{
							// context.Instance must be a TableColumn. Each null slot, including a
							// null carried over from the old array, is filled by the factory under
							// the key "TableColumnStatusCase".
							sp[i] = (TableColumnStatusCase)((TableColumn)context.Instance).Item.Factory.GetSubItem("TableColumnStatusCase", ((TableColumn)context.Instance).Item);
						}
					}
					return sp;
				}
			}
			// For null or rejected input, the property's current value is returned, so nothing
			// changes.
			return context.PropertyDescriptor.GetValue(context.Instance);
		}
		#endregion
	}
}
