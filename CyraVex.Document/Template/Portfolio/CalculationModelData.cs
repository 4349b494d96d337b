using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.Portfolio
{
	/// <summary>
	/// Defines a list of calculation models
	/// </summary>
	public class CalculationModelList : System.Collections.Generic.List<CalculationModelData>, IXmlSerializable
	{
		#region Constants

		internal const string XML_ELEM_CALCULATIONMODEL = "CalculationModel";

		#endregion


		#region Members owning properties

		private readonly PortfolioVariableDescriptor parent;

		/// <summary>
		/// Gets the parent
		/// </summary>
		public PortfolioVariableDescriptor Parent
		{
			get { return parent; }
		}

		#endregion


		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CalculationModelList"/> class
		/// </summary>
		/// <param name="parent">The parent <see cref="PortfolioVariableDescriptor"/></param>
		public CalculationModelList(PortfolioVariableDescriptor parent)
		{
			this.parent = parent;
		}

		#endregion


		#region IXmlSerializable Members

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			if (reader == null) {
				throw new ArgumentNullException("reader");
			}

			// Any other start node leaves the list as it is: callers must place the reader on the
			// CalculationModel element first.
			if (!(reader.NodeType == XmlNodeType.Element && reader.Name == XML_ELEM_CALCULATIONMODEL)) {
				return;
			}

			// An empty CalculationModel element returns before Clear, so loading an empty element
			// keeps the current items.
			if (reader.IsEmptyElement) {
				return;
			}

			// This node has sub-nodes...
			Clear();

			bool bContinue = true;
			// Reads until the matching end tag, so the reader ends on the closing CalculationModel
			// tag. Elements other than Calculation are stepped over, not parsed.
			while (bContinue && reader.Read()) {
				if (reader.NodeType == XmlNodeType.Element) {
					if (reader.Name == CalculationModelData.XML_ELEM_CALCULATION) {
						// Items built from the reader have no parent list, because this
						// constructor does not set parentList.
						CalculationModelData item = new CalculationModelData(reader);
						Add(item);
					}
				} else if (reader.NodeType == XmlNodeType.EndElement) {
					if (reader.Name == XML_ELEM_CALCULATIONMODEL) {
						bContinue = false;
					}
				}
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			if (writer == null) {
				throw new ArgumentNullException("writer");
			}

			// An empty list writes no element at all, and ReadXml then leaves its target list
			// untouched.
			if (Count <= 0) {
				return;
			}

			writer.WriteStartElement(XML_ELEM_CALCULATIONMODEL);
			foreach (CalculationModelData anItem in this) {
				anItem.WriteXml(writer);
			}
			// A full end element is always written as a separate closing tag, never as a
			// self-closing one.
			writer.WriteFullEndElement();
		}

		#endregion


		#region Copy and clone method

		/// <summary>
		/// Create a copy of this <see cref="CalculationModelList"/>
		/// </summary>
		/// <param name="targetParent">The target parent</param>
		/// <returns>The copy</returns>
		internal CalculationModelList MakeCopy(PortfolioVariableDescriptor targetParent)
		{
			CalculationModelList result = new CalculationModelList(targetParent);

			CalculationModelData item;
			foreach (CalculationModelData anItem in this) {
				// Each item is rebuilt with the new list as its parent, so copies never point back
				// to the source list.
				item = new CalculationModelData(result, anItem.Name, anItem.Text, anItem.DimId, anItem.DimText, anItem.ModelType);
				result.Add(item);
			}

			return result;
		}

		#endregion
	}



	/// <summary>
	/// Defines a calculation model
	/// </summary>
	public class CalculationModelData : IXmlSerializable, ICloneable
	{
		#region Constants

		internal const string XML_ELEM_CALCULATION = "Calculation";
		private const string XML_ATTR_NAME = "Name";
		private const string XML_ATTR_TYPE = "Type";
		private const string XML_ATTR_DIMID = "RefDimId";
		private const string XML_ATTR_DIMTEXT = "RefDimText";
		private const string XML_ATTR_TEXT = "Text";

		/// <summary>
		/// Default value for <see cref="CalculationModelTypeEnum"/>.
		/// </summary>
		protected const CalculationModelTypeEnum DEFAULT_MODELTYPE = CalculationModelTypeEnum.All;

		#endregion


		#region Member Fields

		[System.CLSCompliant(false)]
		protected string name;

		[System.CLSCompliant(false)]
		protected CalculationModelTypeEnum modelType;

		[System.CLSCompliant(false)]
		protected string dimId;

		[System.CLSCompliant(false)]
		protected string dimText;

		[System.CLSCompliant(false)]
		protected string text;

		[System.CLSCompliant(false)]
		protected CalculationModelList parentList;

		#endregion


		#region Enums

		/// <summary>
		/// Defines the child criteria inclusion mode in this pairwise model
		/// </summary>
		public enum CalculationModelTypeEnum
		{
			/// <summary>
			/// Includes direct children and recursively their children.
			/// </summary>
			All = 0,

			/// <summary>
			/// Includes only recursively the children, but not itself
			/// </summary>
			ChildrenOnly = 1,

			/// <summary>
			/// Includes only the direct children
			/// </summary>
			DirectChildren = 2,

			/// <summary>
			/// Includes only the direct children, but not itself
			/// </summary>
			DirectChildrenOnly = 3,
		};

		#endregion


		#region Properties

		/// <summary>
		/// Gets or sets the name
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="CalculationModelTypeEnum"/>
		/// </summary>
		public CalculationModelTypeEnum ModelType
		{
			get { return modelType; }
			set { modelType = value; }
		}

		/// <summary>
		/// Gets or sets the dimension id
		/// </summary>
		public string DimId
		{
			get { return dimId; }
			set { dimId = value; }
		}

		/// <summary>
		/// Gets or sets the dimension text (or <see cref="DimId"/>)
		/// </summary>
		public string DimText
		{
			// Falls back to DimId, then to an empty string, so this getter never returns null.
			get { return dimText ?? (dimId ?? string.Empty); }
			set { dimText = value; }
		}

		/// <summary>
		/// Gets or sets the text
		/// </summary>
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		/// <summary>
		/// Gets the parent list
		/// </summary>
		public CalculationModelList ParentList
		{
			get { return parentList; }
		}

		#endregion


		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CalculationModelData"/> class
		/// </summary>
		/// <param name="parentList">The parent list</param>
		/// <param name="name">The name</param>
		/// <param name="text">The text</param>
		/// <param name="modelType">The <see cref="CalculationModelTypeEnum">type</see></param>
		public CalculationModelData(CalculationModelList parentList, string name, string text, CalculationModelTypeEnum modelType)
			: this(parentList, name, text, string.Empty, string.Empty, modelType)
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalculationModelData"/> class
		/// </summary>
		/// <param name="parentList">The parent list</param>
		/// <param name="name">The name</param>
		/// <param name="text">The text</param>
		public CalculationModelData(CalculationModelList parentList, string name, string text)
			: this(parentList, name, text, CalculationModelTypeEnum.All)
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalculationModelData"/> class
		/// </summary>
		/// <param name="parentList">The parent list</param>
		/// <param name="name">The name</param>
		/// <param name="text">The text</param>
		/// <param name="groupId">The main group id. Can be empty.</param>
		/// <param name="groupText">The main group text</param>
		public CalculationModelData(CalculationModelList parentList, string name, string text, string groupId, string groupText)
			: this(parentList, name, text, groupId, groupText, CalculationModelTypeEnum.All)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="CalculationModelData"/> class
		/// </summary>
		/// <param name="parentList">The parent mode list</param>
		/// <param name="name">The parameter name</param>
		/// <param name="text">The parameter text</param>
		/// <param name="groupId">The main group id. Can be empty.</param>
		/// <param name="groupText">The main group text</param>
		/// <param name="modelType">The type of pairwise calculation</param>
		public CalculationModelData(CalculationModelList parentList, string name, string text, string groupId, string groupText, CalculationModelTypeEnum modelType)
		{
			this.parentList = parentList;
			this.name = name;
			this.text = text;
			this.modelType = modelType;
			this.dimId = groupId;
			this.dimText = groupText;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalculationModelData"/> class
		/// </summary>
		/// <param name="reader">The reader from which to load values</param>
		public CalculationModelData(XmlReader reader)
		{
			ReadXml(reader);
		}

		#endregion


		#region IXmlSerializable Members

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			if (reader == null) {
				throw new ArgumentNullException("reader");
			}

			// Returns without change unless the reader is on a Calculation element. Fields then
			// keep their constructor values, which are null or All for the reader constructor.
			if (!(reader.NodeType == XmlNodeType.Element && reader.Name == XML_ELEM_CALCULATION)) {
				return;
			}

			// Without attributes, every field keeps its prior value. When present, a missing
			// attribute becomes null, and a missing or unparsable Type falls back to All.
			if (reader.HasAttributes) {
				name = reader.GetAttribute(XML_ATTR_NAME);
				text = reader.GetAttribute(XML_ATTR_TEXT);
				modelType = Utils.TryParseEnum<CalculationModelTypeEnum>(reader.GetAttribute(XML_ATTR_TYPE), DEFAULT_MODELTYPE);
				dimId = reader.GetAttribute(XML_ATTR_DIMID);
				dimText = reader.GetAttribute(XML_ATTR_DIMTEXT);
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			// A calculation without a name is dropped on save, so it will not come back after a
			// reload.
			if (string.IsNullOrEmpty(name)) {
				return; // Nothing to write
			}

			writer.WriteStartElement(XML_ELEM_CALCULATION);						// <Calculation
			writer.WriteAttributeString(XML_ATTR_NAME, name);					// Name="..."
			writer.WriteAttributeString(XML_ATTR_TEXT, text);
			// Type is stored as its integer value, for example "2" for DirectChildren, and is read
			// back through TryParseEnum.
			writer.WriteAttributeString(XML_ATTR_TYPE, ((int)modelType).ToString());

			// RefDimText is written only together with a non-empty RefDimId. The text alone is
			// lost on save, and the getter then shows DimId.
			if (!string.IsNullOrEmpty(dimId)) {
				writer.WriteAttributeString(XML_ATTR_DIMID, dimId);

				// Checks the field, not the property, so a text derived from DimId is never
				// written.
				if (!string.IsNullOrEmpty(dimText)) {
					writer.WriteAttributeString(XML_ATTR_DIMTEXT, dimText);
				}
			}

			writer.WriteFullEndElement();										// </Calculation> (even if the element is empty)
		}

		#endregion


		#region Clone method

		public object Clone()
		{
			// The clone shares the parent list but is not added to it.
			return new CalculationModelData(parentList, name, text, dimId, dimText, modelType);
		}

		#endregion
	}
}
