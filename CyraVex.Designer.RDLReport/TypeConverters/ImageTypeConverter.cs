/*
 * Builds the property list a grid shows for an image element. Font, text, direction, localization
 * and background settings from the base converter are hidden. The image source properties are then
 * filtered by the element's source type: Embedded hides Value and DatabaseValue, External hides
 * EmbeddedImageInfo and DatabaseValue, and Database hides Value and EmbeddedImageInfo. Finally
 * SourceType is moved to the front.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;

using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Designer.RDLReport.Types;


namespace CyraVex.Designer.RDLReport.TypeConverters
{
	public class ImageTypeConverter : CyraVex.Types.Attribute.SimpleTypeConverter
	{

		/// <summary>
		/// Returning true makes the edited value expandable into the filtered properties built
		/// below.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;

		}
		
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value,
		Attribute[] attributes)
		{
			PropertyDescriptorCollection defaultpdc = base.GetProperties(context, value, attributes);
			PropertyDescriptorCollection propertyDescriptors = new PropertyDescriptorCollection(null);
			List<string> ExcludeList = new List<string>();

			ExcludeList.Add("BackgroundColor");
			ExcludeList.Add("BackgroundGradientType");
			ExcludeList.Add("BackgroundGradientEndColor");
			ExcludeList.Add("BackgroundImage");
			ExcludeList.Add("FontStyle");
			ExcludeList.Add("FontFamily");

			ExcludeList.Add("FontSize");
			ExcludeList.Add("FontWeight");
			ExcludeList.Add("Format");
			ExcludeList.Add("TextDecoration");
			ExcludeList.Add("TextAlign");
			ExcludeList.Add("VerticalAlign");
			ExcludeList.Add("Color");
			ExcludeList.Add("LineHeight");
			ExcludeList.Add("Direction");
			ExcludeList.Add("Language");
			ExcludeList.Add("UnicodeBiDi");
			ExcludeList.Add("Calendar");
			ExcludeList.Add("NumeralLanguage");
			ExcludeList.Add("WritingMode");

			// The cast requires value to be an ImageElement. For a source type outside the three
			// handled here, only the fixed style exclusions apply.
			CyraVex.Document.Template.RDLReport.SourceEnum sourceType = ((ImageElement)value).SourceType;
			if (sourceType == SourceEnum.Embedded)
			{
				ExcludeList.Add("Value");
				ExcludeList.Add("DatabaseValue");
			}
			else if (sourceType == SourceEnum.External)
			{
				ExcludeList.Add("EmbeddedImageInfo");
				ExcludeList.Add("DatabaseValue");
			}
			else if (sourceType == SourceEnum.Database)
			{
				ExcludeList.Add("Value");
				ExcludeList.Add("EmbeddedImageInfo");
			}


			foreach (PropertyDescriptor propertyDescriptor in defaultpdc)
			{
				// Names are matched exactly, so any property not on the list passes through
				// unchanged.
				if (!ExcludeList.Contains(propertyDescriptor.Name))
				{
                    propertyDescriptors.Add(propertyDescriptor);
				}
			}
			return propertyDescriptors.Sort(new string[] { "SourceType" });

		}

	}
}
