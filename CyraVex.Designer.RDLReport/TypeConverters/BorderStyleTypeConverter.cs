/*
 * Lets a grid edit a border style in two ways: as expandable Default, Left, Right, Top and Bottom
 * properties, or as one delimited string. ConvertFrom writes the parsed parts straight into the
 * BorderStyle of the Border being edited and returns that same object, so the context's Instance
 * must be that Border.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.RDLReport.Types;
using Border = CyraVex.Designer.RDLReport.Types.Border;

namespace CyraVex.Designer.RDLReport.TypeConverters
{
	public class BorderStyleTypeConverter : CyraVex.Types.Attribute.SimpleTypeConverter
	{

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;

		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Sort puts the five named sides first in this order, and any other properties follow
			// in the collection's default sort.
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


				// Semicolons and commas both separate parts, and each part's position picks its
				// side: Default, Left, Right, Top, then Bottom. With two parts, Default and Left
				// are parsed and Right, Top and Bottom are set to default(BorderStyleEnum). Parts
				// past the fifth are ignored.
				string[] sValues = value.ToString().Replace(';', ',').Split(',');

				if (sValues != null)
				{

					for (int i = 0; i < 5; i++)
					{
						BorderStyleEnum borderStyleEnum = default(BorderStyleEnum);
						// A part that is not a BorderStyleEnum name leaves that side at
						// default(BorderStyleEnum) instead of failing the whole conversion.
						try
						{
							if (i < sValues.Length)
							{
								borderStyleEnum = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), sValues[i]);
							}
						}
						catch { }

						switch (i)
						{
							case 0:
								theParent.BorderStyle.Default = borderStyleEnum;
								break;
							case 1:
								theParent.BorderStyle.Left = borderStyleEnum;
								break;
							case 2:
								theParent.BorderStyle.Right = borderStyleEnum;
								break;
							case 3:
								theParent.BorderStyle.Top = borderStyleEnum;
								break;
							case 4:
								theParent.BorderStyle.Bottom = borderStyleEnum;
								break;
						}
					}
				}
				return theParent.BorderStyle;
			}

			return base.ConvertFrom(context, culture, value);
		}
	}
}
