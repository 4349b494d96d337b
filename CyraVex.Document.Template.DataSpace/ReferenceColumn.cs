using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.DataSpace
{
	/// <summary>
	/// Link from a dimension or measure space to another space of the data space, named by the
	/// referenced space's Name. Stored as a "Column" with Ref and the engine's column type: 0x20
	/// a dimension reference, 0x10 a measure space reference, plus 0x40 for a base (own)
	/// dimension of a measure space.
	/// </summary>
	public sealed class ReferenceColumn : ReferenceBaseColumn
	{
		const int TYPE_MEASURE_REFERENCE = 0x10;
		const int TYPE_DIMENSION_REFERENCE = 0x20;
		const int TYPE_BASE = 0x40;

		bool isBaseReference;

		internal ReferenceColumn(SpaceDef container)
			: base(container)
		{
		}

		internal ReferenceColumn(SpaceDef container, string name, string text, string reference)
			: base(container, name, text, reference)
		{
		}

		public bool IsBaseReference
		{
			get { return isBaseReference; }
			set { isBaseReference = value; }
		}

		/// <summary>
		/// The referenced space: a dimension or measure space of the container's data space, or
		/// null when none has the name.
		/// </summary>
		public SpaceDef RefObject
		{
			get
			{
				DataSpaceTemplate dataSpace = ContainerSpace.DataSpace;
				if (dataSpace.DimensionSpaces.Contains(reference))
					return dataSpace.DimensionSpaces[reference];
				if (dataSpace.MeasureSpaces.Contains(reference))
					return dataSpace.MeasureSpaces[reference];
				return null;
			}
		}

		public string RefObjectName
		{
			get { return reference; }
		}

		public DataSpaceObjectTypeEnum RefObjectType
		{
			get
			{
				SpaceDef o = RefObject;
				return o is DimensionSpaceDef ? DataSpaceObjectTypeEnum.DimensionSpace : o is MeasureSpaceDef ? DataSpaceObjectTypeEnum.MeasureSpace : DataSpaceObjectTypeEnum.Unknown;
			}
		}

		/// <summary>
		/// The references to write for this one: itself, or, when it points at a dimension that
		/// is not written (TemporaryState 0 or less), that dimension's own references in its
		/// place, so the hierarchy stays linked.
		/// </summary>
		public IList<ReferenceColumn> GetRealReference()
		{
			List<ReferenceColumn> result = new List<ReferenceColumn>();
			DimensionSpaceDef dimension = RefObject as DimensionSpaceDef;
			if (dimension == null || dimension.TemporaryState > 0)
			{
				result.Add(this);
			}
			else
			{
				foreach (ReferenceColumn column in dimension.RefColumns)
					result.AddRange(column.GetRealReference());
			}
			return result;
		}

		/// <summary>
		/// Gives a reference of a copied space this reference's settings.
		/// </summary>
		public void CopyTo(ReferenceColumn target)
		{
			target.isBaseReference = isBaseReference;
			target.Description = Description;
		}

		protected override void ReadEndElement(XmlReader xml)
		{
			reference = xml.GetAttribute(XML_ATTR_REFERENCE);
			isBaseReference = (Helper.TryParseInt(xml.GetAttribute(XML_ATTR_TYPE), 0) & TYPE_BASE) != 0;
		}

		protected override void WriteEndElement(XmlWriter xml)
		{
			int type = (RefObjectType == DataSpaceObjectTypeEnum.MeasureSpace ? TYPE_MEASURE_REFERENCE : TYPE_DIMENSION_REFERENCE) | (isBaseReference ? TYPE_BASE : 0);
			xml.WriteAttributeString(XML_ATTR_TYPE, XmlConvert.ToString(type));
			xml.WriteAttributeString(XML_ATTR_REFERENCE, reference);
			base.WriteEndElement(xml);
		}
	}
}
