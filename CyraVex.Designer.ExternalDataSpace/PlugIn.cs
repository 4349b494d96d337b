/*
 * Registers the designer's layout and box types for ExternalDataSpace documents, with Static box
 * binding and an Init that does nothing. DebugProperty supplies a property-grid converter that
 * shows a source's Id, plus a modal editor that writes the source's document to a temporary XML
 * file and opens it. PropertyGridDimension wraps one dimension for a property grid: its getters
 * return null until SetObject is called, its setters trim input, and CategoryList gathers the
 * category names used by sibling dimensions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.ComponentModel;

using CyraVex.Document.Template.ExternalDataSpace;
using CyraVex.Resources;
using CyraVex.Types.Attribute;

using CyraVex.Designer.Controls;
using CyraVex.Designer.PlugIn;

using CyraVex.Objects;


namespace CyraVex.Designer.ExternalDataSpace
{
	public sealed class PlugIn : IPlugIn
	{
		public CyraVexDocument.DocumentType[] Type
		{
			// Each call returns a new one-element array.
			get { return new CyraVexDocument.DocumentType[] { CyraVexDocument.DocumentType.ExternalDataSpace }; }
		}

		public CyraVexDocument.DocumentType[] OpenType
		{
			get { return new CyraVexDocument.DocumentType[] { CyraVexDocument.DocumentType.ExternalDataSpace }; }
		}

		public Type LayoutType
		{
			get { return typeof(ExternalDataSpaceLayout); }
		}

		public Type BoxType
		{
			get { return typeof(ExternalDataSpaceBox); }
		}
		
		public BindingType BoxBindingType
		{
			get { return BindingType.Static; }
		}

		public void Init(IPlugInContext context)
		{
		}
	}

	class DebugProperty
	{
		public class Converter : TypeConverter
		{
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return false;
			}

			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return (destinationType == typeof(string));
			}

			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == typeof(string))
				{
					// The grid object must be a PropertyGridSource that holds a source; otherwise
					// the base conversion runs.
					PropertyGridSource src = context.Instance as PropertyGridSource;
					if (src != null && src.source != null)
					{
						return src.source.Id.ToString();
					}
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
		public class Editor : System.Drawing.Design.UITypeEditor
		{
			// Indicates the type of editor style.
			public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
			{
				return System.Drawing.Design.UITypeEditorEditStyle.Modal;
			}
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				if (context != null)
				{
					PropertyGridSource src = context.Instance as PropertyGridSource;
					if (src != null)
					{
						ShowXml(src.source);
						// When the grid holds a PropertyGridSource, a new DebugProperty is
						// returned after the XML is shown.
						return new DebugProperty();
					}
				}
				return base.EditValue(context, provider, value);
			}
			private void ShowXml(ExternalSource source)
			{
				// The XML is written from the source's grandparent, so both parent levels must be
				// present.
				if (source == null || source.Parent == null || source.Parent.Parent == null)
					return;

				// GetTempFileName creates a file; appending ".xml" gives a second path, and that
				// path is the one written.
				string fileName = Path.GetTempFileName() + ".xml";

				XmlTextWriter xwr = null;
				try
				{
					xwr = new XmlTextWriter(fileName, System.Text.Encoding.UTF8);
					source.Parent.Parent.WriteToXml(xwr);
					xwr.Flush();
					xwr.Close();
					// Nulling the writer after Close keeps the finally block from closing it
					// again; the finally block closes it only if an exception occurred before this
					// point.
					xwr = null;

					// Any failure while writing or launching is swallowed by the empty catch, so
					// the editor returns normally.
					Process.Start("iexplore.exe", fileName);
				}
				catch
				{
				}
				finally
				{
					if (xwr != null)
					{
						xwr.Close();
					}
				}
			}
		}
	}

	[TypeConverter(typeof(SimpleTypeConverter))]
	class PropertyGridDimension
	{
		internal ExternalDimensionSpace dimension;
		internal void SetObject(ExternalDimensionSpace dimension)
		{
			this.dimension = dimension;
		}

		[SimpleLocalize("Prop.Dim.Name", //Name
						"Prop.Dim.Name.Desc", //Dimension name
						"Property.Category.Common")]
		public string Name
		{
			get
			{
				return (dimension == null) ? null : dimension.Name;
			}
			set
			{
				// While no dimension is set, assignments are ignored.
				if (dimension != null) dimension.Name = value.Trim();
			}
		}

		[TypeConverter(typeof(DimensionFieldConverter))]
		[SimpleLocalize("Prop.Dim.Id", //ID
						"Prop.Dim.Id.Desc", //Field name
						"Property.Category.Common")]
		public string Identity
		{
			get
			{
				return (dimension == null) ? null : dimension.Identity;
			}
			set
			{
				if (dimension != null) dimension.Identity = value.Trim();
			}
		}
		[TypeConverter(typeof(DimensionFieldConverter))]
		[SimpleLocalize("Prop.Dim.Desc", //Description
						"Prop.Dim.Desc.Desc", //Field name
						"Property.Category.Common")]
		public string Description
		{
			get
			{
				return (dimension == null) ? null : dimension.Description;
			}
			set
			{
				if (dimension != null) dimension.Description = value.Trim();
			}
		}

		[TypeConverter(typeof(CategoryList))]
		[SimpleLocalize("Prop.Category.Name", //Category
						"Prop.Category.Name.Desc", //The name of the value group
						"Property.Category.Common")]
		public string Category
		{
			get
			{
				return (dimension == null) ? null : dimension.Category;
			}
			set
			{
				if (dimension != null) dimension.Category = value.Trim();
			}
		}

		/// <summary>
		/// Collects the non-empty categories of all dimensions under the same parent, without
		/// duplicates and in the order first seen. For example, "A", "", "A", "B" gives "A", "B".
		/// It returns null when there is no dimension or no parent.
		/// </summary>
		internal TypeConverter.StandardValuesCollection CategoryList()
		{
			if (dimension != null && dimension.Parent != null)
			{
				List<string> list = new List<string>();

				foreach (ExternalDimensionSpace dim in dimension.Parent.Dimensions)
				{
					if (!String.IsNullOrEmpty(dim.Category) && !list.Contains(dim.Category))
					{
						list.Add(dim.Category);
					}
				}

				return new TypeConverter.StandardValuesCollection(list);
			}
			return null;
		}
	}
}
