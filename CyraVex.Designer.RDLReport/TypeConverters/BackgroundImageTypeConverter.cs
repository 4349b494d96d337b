/*
 * Shapes the expandable property list a property grid shows for a background image value. It takes
 * the base converter's properties, drops those named in an exclusion list built from the value's
 * source type, and moves SourceType to the front. An Embedded source hides Value and
 * DatabaseValue, External hides EmbeddedImageInfo and DatabaseValue, and Database hides Value and
 * EmbeddedImageInfo. MimeType is hidden in every case.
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
	public class BackgroundImageTypeConverter : CyraVex.Types.Attribute.SimpleTypeConverter
	{

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;

		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value,	Attribute[] attributes)
		{
			PropertyDescriptorCollection defaultpdc = base.GetProperties(context, value, attributes);
			PropertyDescriptorCollection propertyDescriptors = new PropertyDescriptorCollection(null);
			List<string> ExcludeList = new List<string>();

            ExcludeList.Add("MimeType");


			// The cast requires value to be a BackgroundImageType. For a source type other than
			// the three checked below, only MimeType is left out.
			CyraVex.Document.Template.RDLReport.SourceEnum sourceType = ((BackgroundImageType)value).SourceType;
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
				if (!ExcludeList.Contains(propertyDescriptor.Name))
				{
                    propertyDescriptors.Add(propertyDescriptor);
				}
			}
			return propertyDescriptors.Sort(new string[] { "SourceType" });

		}

	}
}
