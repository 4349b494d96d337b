/*
 * Holds a column's convert-to-dimension setting, made of a flag and the referenced dimension, and
 * is tied to the DataColumn that owns it. The RefDimension property shows in the property grid
 * only while the flag is set.
 */
using System;
using System.ComponentModel;
using CyraVex.Types; using attr = CyraVex.Types.Attribute;

namespace CyraVex.Document.Template.DataSpace
{
	public class ConvertToDimension : ICloneable
	{
		internal const int CONVERT_FLAG = 256;
		const bool DEFAULT_CONVERTTODIMENSION = false;

		private DataColumn parentColumn;

		private bool convertToDimension;

		private Strings.ConvertDimension refDimension;

		[Browsable(false)]
		public DataColumn ParentColumn
		{
			get { return parentColumn; }
			set { parentColumn = value; }
		}

		[Browsable(false)]
		[DefaultValue(DEFAULT_CONVERTTODIMENSION)]
		public bool Convert
		{
			get { return convertToDimension; }
			set
			{
				convertToDimension = value;
			}
		}

		/// <summary>
		/// Named by the SimpleMethod attribute on RefDimension, and it copies the Convert flag into
		/// the browsable state.
		/// </summary>
		private attr.SimpleAttributes RefDimensionController(attr.SimpleAttributes simpleAttr)
		{
			simpleAttr.IsBrowsable = convertToDimension;
			return simpleAttr;
		}

		[attr.SimpleMethod("RefDimensionController")]
		[attr.SimpleLocalize("Property_ConvertToDimension_DisplayText", "Property_ConvertToDimension_Description")]
		public Strings.ConvertDimension RefDimension
		{
			get { return refDimension; }
			set { refDimension = value; }
		}

		public ConvertToDimension(DataColumn parentColumn)
		{
			this.parentColumn = parentColumn;
		}

		#region ICloneable Members

		public object Clone()
		{
			// The clone keeps the same parent column and shares the same refDimension value.
			ConvertToDimension toDimension = new ConvertToDimension(parentColumn);

			toDimension.convertToDimension = this.convertToDimension;
			toDimension.refDimension = this.refDimension;

			return toDimension;
		}

		#endregion
	}
}
