/*
 * Shows a DataSelection in the property grid as a short localized label and lets the grid expand
 * it into sub-properties. When the owning component is a CyraVexDataSpace, GetProperties gives the
 * time, object and version sub-properties their own converters and editors. Each of those editors
 * is built with that data space, so their dialogs work on its data and selection. Expansion is
 * turned off for data spaces of the Preview document type.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using CyraVex.Resources;
using CyraVex.Types.Attribute;
using CyraVex.Types.Data;
using CyraVex.Types.Objects;

namespace CyraVex.Types.Design.Data
{
	public class DataSelectionConverter : SimpleTypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return (destinationType == typeof(String));
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// A selection counts as chosen when its object part or its time part has at least one
			// dimension. The version part is not checked, so a selection that holds only versions
			// still shows the default label.
			if (value != null)
			{
				DataSelection ids = (DataSelection)value;
				if (ids.Object != null && ids.Object.Dimensions.Count > 0)
					return Text.GetLocal(Assembly.GetExecutingAssembly(), "Selection.Selected");
				else if (ids.Time != null && ids.Time.Dimensions.Count > 0)
					return Text.GetLocal(Assembly.GetExecutingAssembly(), "Selection.Selected");
			}
			return Text.GetLocal(Assembly.GetExecutingAssembly(), "Selection.Default");
		}

		/// <summary>
		/// Preview data spaces return false, so their selection cannot be expanded. Every other
		/// owner can expand it.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			if (context.Instance is CyraVexDataSpace &&
			    ((CyraVexDataSpace)context.Instance).Type == (int)CyraVex.Objects.CyraVexDocument.DocumentType.Preview)
				return false;
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
		{
			PropertyDescriptorCollection pdc = base.GetProperties(context, value, attributes);
			// When the owner is not a CyraVexDataSpace, the sub-properties keep their default
			// converters and editors.
			CyraVexDataSpace space = (context?.Instance as CyraVexDataSpace);
			if (space != null)
			{
				foreach (PropertyDescriptor pd in pdc)
				{
					if (pd is SimpleDescriptor)
					{
						SimpleDescriptor sd = (SimpleDescriptor)pd;
						// Matching is by exact property type. Sub-properties of any other type
						// keep the converter and editor the base returned.
						if (sd.PropertyType == typeof(TimeSelection))
						{
							sd.SetConverter(typeof(TimeSelection), new TimeSelectionConverter());
							sd.SetEditor(typeof(TimeSelection), new TimeSelectionEditor(space));
						}
						else if (sd.PropertyType == typeof(ObjectSelection))
						{
							sd.SetConverter(typeof(ObjectSelection), new ObjectSelectionConverter());
							sd.SetEditor(typeof(ObjectSelection), new ObjectSelectionEditor(space));
						}
						else if (sd.PropertyType == typeof(VersionSelection))
						{
							sd.SetConverter(typeof(VersionSelection), new VersionSelectionConverter());
							sd.SetEditor(typeof(VersionSelection), new VersionSelectionEditor(space));
						}
					}
				}
			}
			return pdc;
		}
	}
}
