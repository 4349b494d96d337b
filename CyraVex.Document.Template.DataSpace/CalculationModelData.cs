/*
 * Holds one calculation model entry and maps it to a Calculation XML element. An entry has a name,
 * display text, a model type and an optional referenced dimension id and text. Entries belong to a
 * CalculationModelList, which passes itself as parent when it builds them, but the XmlReader
 * constructor leaves that parent null. Writing skips unnamed entries entirely, and reading fills
 * the fields only when the reader is on a Calculation element.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ComponentModel;
using CyraVex.Types; using attr = CyraVex.Types.Attribute;

namespace CyraVex.Document.Template.DataSpace
{
	public sealed class CalculationModelData : IXmlSerializable, ICloneable
	{
		#region class constants
		internal const string XML_ELEM_CALCULATION = "Calculation";
		const string XML_ATTR_NAME = "Name", XML_ATTR_TYPE = "Type",
			XML_ATTR_DIMID = "RefDimId", XML_ATTR_DIMTEXT = "RefDimText",
			XML_ATTR_TEXT = "Text";

		const CalculationModelTypeEnum DEFAULT_MODELTYPE = CalculationModelTypeEnum.All;
		#endregion

		#region class variables
		private string name, dimId, dimText, text;
		private CalculationModelTypeEnum modelType;
		private readonly CalculationModelList parentList;
		#endregion

		#region /* class properties (code convention) */
		[Browsable(false)]
		public string Name {
			get { return name; }
			set { name = value; }
		}
		[attr.SimpleLocalize("CalculationModelData.Name", "CalculationModelData.Description")]
		[attr.SimpleMethod("NamePropertyGrid")]
		[DefaultValue(DEFAULT_MODELTYPE)]
		public CalculationModelTypeEnum ModelType {
			get { return modelType; }
			set { modelType = value; }
		}
		/// <summary>
		/// Hooked to ModelType through the SimpleMethod attribute, so the model type is shown only
		/// for named entries.
		/// </summary>
		void NamePropertyGrid(attr.SimpleAttributes at)
		{
			at.IsBrowsable = !string.IsNullOrEmpty(this.name);
		}

		[Browsable(false)]
		public string DimId {
			get { return dimId; }
			set { dimId = value; }
		}
		[Browsable(false)]
		public string DimText
		{
			// Falls back to the dimension id and then to an empty string, so callers never get
			// null here.
			get { return dimText ?? dimId ?? string.Empty; }
			set { dimText = value; }
		}
		[Browsable(false)]
		public string Text {
			get { return text; }
			set { text = value; }
		}
		[Browsable(false)]
		public CalculationModelList ParentList
		{
			get { return parentList; }
		}
		#endregion

		public CalculationModelData(CalculationModelList parentList, string name, string text, CalculationModelTypeEnum modelType)
			: this(parentList, name, text, string.Empty, string.Empty, modelType) { }

		public CalculationModelData(CalculationModelList parentList, string name, string text)
			: this(parentList, name, text, CalculationModelTypeEnum.All) { }

		public CalculationModelData(CalculationModelList parentList, string name, string text, string groupId, string groupText)
			: this(parentList, name, text, groupId, groupText, CalculationModelTypeEnum.All) { }

		public CalculationModelData(CalculationModelList parentList, string name, string text, string groupId, string groupText, CalculationModelTypeEnum modelType)
		{
			this.parentList = parentList;
			this.name = name;
			this.text = text;
			this.modelType = modelType;
			this.dimId = groupId;
			this.dimText = groupText;
		}

		public CalculationModelData(XmlReader reader)
		{
			ReadXml(reader);
		}
		#region IXmlSerializable Members

		public XmlSchema GetSchema() { return null; }
		public void ReadXml(XmlReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");

			// On any other node the fields stay unchanged and the reader is not moved.
			if (reader.NodeType != XmlNodeType.Element || reader.Name != XML_ELEM_CALCULATION)
				return;

			if (reader.HasAttributes) {
				this.name = reader.GetAttribute(XML_ATTR_NAME);
				this.text = reader.GetAttribute(XML_ATTR_TEXT);
				// The Type attribute goes through Helper.TryParseEnum, with All passed as the
				// default.
				this.modelType = Helper.TryParseEnum<CalculationModelTypeEnum>(reader.GetAttribute(XML_ATTR_TYPE), DEFAULT_MODELTYPE);

				this.dimId = reader.GetAttribute(XML_ATTR_DIMID);
				this.dimText = reader.GetAttribute(XML_ATTR_DIMTEXT);
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			// An entry without a name produces no element at all.
			if (!string.IsNullOrEmpty(name))
			{
				writer.WriteStartElement(XML_ELEM_CALCULATION);

				writer.WriteAttributeString(XML_ATTR_NAME, this.name);
				writer.WriteAttributeString(XML_ATTR_TEXT, this.text);
				// Stored as the enum's integer value rather than its name.
				writer.WriteAttributeString(XML_ATTR_TYPE, ((int)this.modelType).ToString());

				// RefDimText is written only together with a non-empty RefDimId.
				if (!string.IsNullOrEmpty(dimId)) {
					writer.WriteAttributeString(XML_ATTR_DIMID, dimId);

					if (!string.IsNullOrEmpty(dimText))
						writer.WriteAttributeString(XML_ATTR_DIMTEXT, dimText);
				}
				writer.WriteFullEndElement();
			}
		}
		#endregion

		#region ICloneable Members

		public object Clone()
		{
			// The copy keeps the same parent list; MakeCopy on CalculationModelList is what
			// rebinds entries to a new list.
			return new CalculationModelData(parentList, name, text, dimId, dimText, modelType);
		}

		#endregion
	}
}
