using System.Collections.Generic;
using System.ComponentModel;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace
{
	/// <summary>The Category property's drop-down: the categories the other spaces (or dimensions) already use; a new one can be typed.</summary>
	class CategoryList : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			PropertyGridDimension dimension = context.Instance as PropertyGridDimension;
			PropertyGridSource source = context.Instance as PropertyGridSource;
			return dimension != null ? dimension.CategoryList() : source != null ? source.CategoryList() : null;
		}
	}

	/// <summary>A dimension's Identity/Description drop-down: the source columns of its fields.</summary>
	class DimensionFieldConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			PropertyGridDimension item = context.Instance as PropertyGridDimension;
			if (item == null || item.dimension == null)
				return null;
			List<string> names = new List<string>();
			foreach (ExternalField field in item.dimension.Fields)
				if (!string.IsNullOrEmpty(field.ColumnName))
					names.Add(field.ColumnName);
			return new StandardValuesCollection(names);
		}
	}
}
