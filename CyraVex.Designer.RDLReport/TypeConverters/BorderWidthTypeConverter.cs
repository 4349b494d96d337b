/*
 * Lets a grid edit a border width either as a delimited string of units or as expandable side
 * properties. ConvertFrom parses up to five units into the BorderWidth of the Border being edited,
 * so the context's Instance must be that Border; it changes that object in place and returns it.
 * ConvertTo renders a BorderWidthType through its own ToString.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Designer.RDLReport.Types;
using Border = CyraVex.Designer.RDLReport.Types.Border;

namespace CyraVex.Designer.RDLReport.TypeConverters
{
	public class BorderWidthTypeConverter : CyraVex.Types.Attribute.SimpleTypeConverter
	{
		

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// The named sides come first in this order, followed by any remaining properties in
			// the collection's default sort.
			return base.GetProperties(context, value, attributes).Sort(new string[] { "Default", "Left", "Right", "Top", "Bottom" });
		}


		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}


		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value.GetType() == typeof(string))
			{
				Border theParent = (Border)context.Instance;


				// Parts map by position to Default, Left, Right, Top and Bottom. With two parts,
				// Default and Left get parsed units while Right, Top and Bottom become Unit.Empty.
				// Parts past the fifth are ignored.
				string[] sValues = value.ToString().Replace(';', ',').Split(',');

				if (sValues != null)
				{
					for (int i = 0; i < 5; i++)
					{
						Unit theUnit;
						if (i < sValues.Length)
						{
							// No catch surrounds this parse, so whatever Unit.Parse does with text
							// it cannot read reaches the caller of ConvertFrom.
							theUnit = Unit.Parse(sValues[i]);
						}
						else
						{
							theUnit = Unit.Empty;
						}

						switch (i)
						{
							case 0:
								theParent.BorderWidth.Default = theUnit;
								break;
							case 1:
								theParent.BorderWidth.Left = theUnit;
								break;
							case 2:
								theParent.BorderWidth.Right = theUnit;
								break;
							case 3:
								theParent.BorderWidth.Top = theUnit;
								break;
							case 4:
								theParent.BorderWidth.Bottom = theUnit;
								break;
						}
					}
				}
				return theParent.BorderWidth;
			}

			return base.ConvertFrom(context, culture, value);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return ((BorderWidthType)value).ToString();
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
