/*
 * Filters the properties a grid shows for a rectangle. It drops every name in a fixed exclusion
 * list and keeps the rest in the base converter's order, with no reordering. The list hides
 * gradient, font, text formatting, padding, direction and localization settings. BackgroundColor
 * and BackgroundImage are not on the list, unlike in the image converter, so they stay visible.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace CyraVex.Designer.RDLReport.TypeConverters
{
    internal class RectangleTypeConverter : CyraVex.Types.Attribute.SimpleTypeConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            PropertyDescriptorCollection defaultpdc = base.GetProperties(context, value, attributes);
            PropertyDescriptorCollection propertyDescriptors = new PropertyDescriptorCollection(null);
            // Unlike the image converters, these exclusions do not depend on the value, so every
            // value gets the same filtering.
            List<string> excludeList = new List<string>();

            excludeList.Add("BackgroundGradientType");
            excludeList.Add("BackgroundGradientEndColor");
            excludeList.Add("FontStyle");
            excludeList.Add("FontFamily");
            excludeList.Add("FontSize");
            excludeList.Add("FontWeight");
            excludeList.Add("Format");
            excludeList.Add("TextDecoration");
            excludeList.Add("TextAlign");
            excludeList.Add("VerticalAlign");
            excludeList.Add("Color");
            excludeList.Add("PaddingLeft");
            excludeList.Add("PaddingRight");
            excludeList.Add("PaddingTop");
            excludeList.Add("PaddingBottom");
            excludeList.Add("LineHeight");
            excludeList.Add("Direction");
            excludeList.Add("Language");
            excludeList.Add("UnicodeBiDi");
            excludeList.Add("Calendar");
            excludeList.Add("NumeralLanguage");
            excludeList.Add("WritingMode");

            foreach (PropertyDescriptor propertyDescriptor in defaultpdc)
            {
                if (!excludeList.Contains(propertyDescriptor.Name))
                {
                    propertyDescriptors.Add(propertyDescriptor);
                }
            }
            // The collection is returned as built, so properties keep the order in which the base
            // converter's collection enumerated them.
            return propertyDescriptors;
        }
    }
}
