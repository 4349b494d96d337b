/*
 * Reads and writes the report parameters of an RDL report as XML. A ReportParameterCollection
 * holds ReportParameter entries, and each entry may own a DefaultValue and a ValidValues; a
 * ValidValues in turn holds a ParameterValueCollection of ParameterValue items. Each class's
 * LoadFromXML returns without changing anything unless the node's name equals that class's
 * XmlName, and each Write emits that same element name. Loading works top-down through the
 * constructors that take an XmlNode. Writing also works top-down, and ReportParameter passes a
 * float flag so that default and valid values have commas changed to periods.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for DefaultValue.
	/// </summary>
	public class DefaultValue
	{
		#region Private Fields
		/// <summary>
		/// Element name that LoadFromXML requires and Write emits, so a loaded default value saves
		/// back under the same tag.
		/// </summary>
		internal const string XmlName = "DefaultValue";

		/// <summary>
		/// Both fields stay null after the parameterless constructor, and in that state Write emits
		/// nothing.
		/// </summary>
		DataSetReference dataSetReference;
		List<string> values;
		#endregion

		#region Public Properties

		public DataSetReference DataSetReference
		{
			get { return dataSetReference; }
			set { dataSetReference = value; }
		}

		public List<string> Values
		{
			get { return values; }
			set { values = value; }
		}
		#endregion

		#region Constructors

		public DefaultValue()
		{
		}

		/// <summary>
		/// Convenience for a single literal default. For example, new DefaultValue("10") writes a
		/// Values element holding one Value of 10.
		/// </summary>
		public DefaultValue(string value)
		{
			this.Values = new List<string>();
			this.Values.Add(value);
		}

		/// <summary>
		/// If the node is null or has another name, both fields stay null.
		/// </summary>
		public DefaultValue(XmlNode node)
		{
			LoadFromXML(node);
		}
		#endregion

		#region Public Methods

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
			{
				return;
			}

			// Only the first child is checked. Values wins over DataSetReference, and leading
			// whitespace or a comment node makes both branches be skipped.
			if (node.ChildNodes.Count > 0 && node.ChildNodes[0].Name == "Values")
			{
				// The existing list is cleared rather than replaced, so a caller holding a
				// reference to Values sees the reloaded contents and not a stale copy.
				if (this.values != null)
				{
					values.Clear();
				}
				else
				{
					this.values = new List<string>();
				}

				foreach (XmlNode valueNode in node.ChildNodes[0].ChildNodes)
				{
					// Empty Value elements are dropped, so blank defaults are lost on a round
					// trip.
					if (valueNode.Name == "Value" && !String.IsNullOrEmpty(valueNode.InnerText))
					{
						this.values.Add(valueNode.InnerText);
					}
				}
			}
			else if (node.ChildNodes.Count > 0 && node.ChildNodes[0].Name == "DataSetReference")
			{
				// Any values loaded earlier are kept, and Write prefers them over this reference.
				this.DataSetReference = new DataSetReference(node.ChildNodes[0]);
			}
		}

		/// <summary>
		/// floatValue swaps commas for periods, for example "3,5" becomes "3.5", so a float written
		/// in a comma-decimal culture is stored with a period.
		/// </summary>
		public void Write(XmlWriter writer, RDLVersion.Version version, bool floatValue = false)
		{
			// With no reference and no values, the method returns before any start element is
			// written, so nothing at all appears in the output.
			if (dataSetReference == null)
			{
				if (this.Values == null || this.Values.Count == 0)
				{
					return;
				}
			}

			writer.WriteStartElement(DefaultValue.XmlName);
			// Values take precedence. The data set reference is written only when there are no
			// values.
			if (this.Values != null && this.Values.Count > 0)
			{
				writer.WriteStartElement("Values");
				foreach (string value in values)
				{
					string val = value;
					if (floatValue)
					{
						val = val.Replace(",", ".");
					}

					writer.WriteElementString("Value", val);
				}
				writer.WriteEndElement();
			}
			else
			{
				// Only reached when Values is null or empty, and the earlier check then guarantees
				// that dataSetReference is not null.
				DataSetReference.Write(writer, version);
			}
			writer.WriteEndElement();
		}
		#endregion
	}

	/// <summary>
	/// Summary description for ParameterValue.
	/// </summary>
	public class ParameterValue
	{
		#region Private Fields
		
		internal const string XmlName = "ParameterValue";
		/// <summary>
		/// Both stay null until they are set or loaded. Write leaves out whichever one is null or
		/// empty.
		/// </summary>
		string val;
		string label;
		
		#endregion

		#region Public Properties
		
		public string Value
		{
			get
			{
				return this.val;
			}
			set
			{
				this.val = value;
			}
		}

		public string Label
		{
			get
			{
				return this.label;
			}
			set
			{
				this.label = value;
			}
		}
		#endregion

		#region Constructors

		public ParameterValue()
		{
		}

		public ParameterValue(XmlNode node):this()
		{
			LoadFromXML(node);
		}
		#endregion

		#region Public Methods

		public void Write(XmlWriter writer, RDLVersion.Version version, bool floatValue = false)
		{
			writer.WriteStartElement(ParameterValue.XmlName);
			// When Value and Label are both empty, an empty ParameterValue element is still
			// written.
			if (!String.IsNullOrEmpty(this.Value))
			{
				string value = this.Value;
				if (floatValue)
				{
					// This is the same comma-to-period swap as in DefaultValue.Write, so "2,25" is
					// written as "2.25".
					value = value.Replace(",", ".");
				}

				writer.WriteElementString("Value", value);
			}
			if (!String.IsNullOrEmpty(this.Label))
			{
				writer.WriteElementString("Label", this.Label);
			}
			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
			{
				return;
			}

			// Children are read in document order, so a second Value or Label element overwrites
			// the first.
			foreach (XmlNode xmlNode in node.ChildNodes)
			{
				// Empty child elements are ignored, so an empty Value or Label stays null.
				if (!String.IsNullOrEmpty(xmlNode.InnerText))
				{
					if (xmlNode.Name == "Value")
					{
						this.val = xmlNode.InnerText;
					}
					else if (xmlNode.Name == "Label")
					{
						this.label = xmlNode.InnerText;
					}
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Summary description for ParameterValueCollection.
	/// </summary>
	public class ParameterValueCollection : List<ParameterValue>
	{
		#region Private Fields
		
		internal const string XmlName = "ParameterValues";

		#endregion

		#region Constructors

		public ParameterValueCollection()
		{
		}

		/// <summary>
		/// An unmatched node leaves the collection empty rather than throwing.
		/// </summary>
		public ParameterValueCollection(XmlNode node)
			:this()
		{
			LoadFromXML(node);
		}

		#endregion

		#region Public Methods

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
			{
				return;
			}

			// Items are appended to whatever the collection already holds, so loading twice into
			// the same instance doubles the entries.
			foreach (XmlNode xmlNode in node.ChildNodes)
			{
				if (xmlNode.Name == "ParameterValue")
				{
					Add(new ParameterValue(xmlNode));
				}
			}
		}

		public void Write(XmlWriter writer, RDLVersion.Version version, bool floatValue = false)
		{
			// An empty collection writes nothing at all, not even an empty ParameterValues
			// element.
			if (this.Count == 0)
			{
				return;
			}

			writer.WriteStartElement(ParameterValueCollection.XmlName);
			foreach (ParameterValue param in this)
			{
				// Every item receives the same float flag, which comes from the owning parameter's
				// data type.
				param.Write(writer, version, floatValue);
			}
			writer.WriteEndElement();
		}
		#endregion
	}

	/// <summary>
	/// Summary description for ReportParameter.
	/// </summary>
	public class ReportParameter
	{
		#region Private Fields

		internal const string XmlName = "ReportParameter";
		string name;
		/// <summary>
		/// If the XML has no DataType element, this keeps the enum's default value.
		/// </summary>
		DataTypeEnum dataType;
		/// <summary>
		/// Nullable and AllowBlank default to true, Hidden to false. UsedInQuery defaults to Auto.
		/// </summary>
		bool nullable = true;
		DefaultValue defaultValue;
		bool allowBlank = true;
		string prompt;
		BooleanEnum usedInQuery = BooleanEnum.Auto;
		bool multiValue;
		bool hidden;
		ValidValues validValues;
		#endregion

		#region Public Properties

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public DataTypeEnum DataType
		{
			get
			{
				return dataType;
			}
			set
			{
				dataType = value;
			}
		}

		public Boolean Nullable
		{
			get
			{
				return nullable;
			}
			set
			{
				nullable = value;
			}
		}

		public DefaultValue DefaultValue
		{
			get
			{
				return defaultValue;
			}
			set
			{
				defaultValue = value;
			}
		}

		public bool AllowBlank
		{
			get
			{
				return allowBlank;
			}
			set
			{
				allowBlank = value;
			}
		}

		public string Prompt
		{
			get
			{
				return prompt;
			}
			set
			{
				prompt = value;
			}
		}

		public BooleanEnum UsedInQuery
		{
			get
			{
				return usedInQuery;
			}
			set
			{
				usedInQuery = value;
			}
		}

		public bool MultiValue
		{
			get
			{
				return multiValue;
			}
			set
			{
				multiValue = value;
			}
		}

		public bool Hidden
		{
			get
			{
				return hidden;
			}
			set
			{
				hidden = value;
			}
		}

		public ValidValues ValidValues
		{
			get
			{
				return this.validValues;
			}
			set
			{
				this.validValues = value;
			}
		}


		#endregion

		#region Constructors

		/// <summary>
		/// All other settings keep the field initialisers, so Nullable and AllowBlank are true and
		/// UsedInQuery is Auto.
		/// </summary>
		public ReportParameter(string name, DataTypeEnum dataType)
		{
			this.name = name;
			this.dataType = dataType;
		}

		/// <summary>
		/// If this check fails, Name stays null, and ToString then returns null.
		/// </summary>
		public ReportParameter(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
			{
				return;
			}

			LoadFromXML(node);
		}
		#endregion

		#region Public Methods

		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
			{
				return;
			}

			// The Name attribute is required. If it is missing, the indexer returns null and this
			// line throws.
			name = node.Attributes["Name"].Value;
			foreach (XmlNode xmlNode in node.ChildNodes)
			{
				if (xmlNode.Name == "DataType")
				{
					if (!String.IsNullOrEmpty(xmlNode.InnerText))
					{
						// Enum.Parse here is case-sensitive and throws on a name the enum does not
						// define.
						this.dataType = (DataTypeEnum)Enum.Parse(typeof(DataTypeEnum), 
							xmlNode.InnerText);
					}
				}
				else if (xmlNode.Name == "DefaultValue")
				{
					// A later DefaultValue element replaces the object created for an earlier one.
					this.DefaultValue = new DefaultValue(xmlNode);
				}
				else if (xmlNode.Name == "AllowBlank")
				{
          // Boolean.Parse ignores case but throws on anything other than true or false, including
          // expressions.
          this.AllowBlank = Boolean.Parse(xmlNode.InnerText);
				}
				else if (xmlNode.Name == "Nullable")
				{
					// Like AllowBlank, an empty or non-boolean Nullable element throws.
					this.Nullable = Boolean.Parse(xmlNode.InnerText);
				}
				else if (xmlNode.Name == "Prompt")
				{
					this.Prompt = xmlNode.InnerText;
				}
				else if (xmlNode.Name == "Hidden")
				{
					this.Hidden = Boolean.Parse(xmlNode.InnerText);
				}
				else if (xmlNode.Name == "ValidValues")
				{
					this.ValidValues = new ValidValues(xmlNode);
				}
				else if (xmlNode.Name == "MultiValue")
				{
					this.MultiValue = Boolean.Parse(xmlNode.InnerText);
				}
				else if (xmlNode.Name == "UsedInQuery")
				{
					// This branch has no empty-text check, so an empty UsedInQuery element makes
					// Enum.Parse throw.
					this.UsedInQuery = (BooleanEnum)Enum.Parse(typeof(BooleanEnum), 
						xmlNode.InnerText);
				}
			}
		}

		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(ReportParameter.XmlName);
			writer.WriteAttributeString("Name", this.Name);
			// The enum name is written unchanged, which is the form LoadFromXML parses back.
			writer.WriteElementString("DataType", this.DataType.ToString());
			if (this.DefaultValue != null)
			{
				// Float parameters get comma-to-period conversion in their default and valid
				// values.
				DefaultValue.Write(writer, version, this.DataType == DataTypeEnum.Float);
			}
			// Boolean.ToString gives "True" or "False". Lowercasing produces the xsd:boolean form,
			// for example "true".
			writer.WriteElementString("AllowBlank", this.AllowBlank.ToString().ToLower());
			// The Nullable element is written only for single-value parameters.
			if (!this.MultiValue)
			{
				writer.WriteElementString("Nullable", this.Nullable.ToString().ToLower());
			}
			if (!String.IsNullOrEmpty(this.Prompt))
			{
				writer.WriteElementString("Prompt", this.Prompt);
			}
			// Hidden, MultiValue and UsedInQuery are always written, even when they hold their
			// defaults.
			writer.WriteElementString("Hidden", this.Hidden.ToString().ToLower());
			if (this.validValues != null)
			{
				// ValidValues that have neither a data set reference nor any values are left out.
				if (this.validValues.DataSetReference != null || (this.validValues.Values != null && this.validValues.Values.Count > 0))
				{
					// For example, a Float parameter passes true here, so a valid value of "0,5"
					// is saved as "0.5".
					this.validValues.Write(writer, version, this.DataType == DataTypeEnum.Float);
				}
			}
			writer.WriteElementString("MultiValue", this.MultiValue.ToString().ToLower());
			// An enum value such as Auto is written by name and read back by the Enum.Parse in
			// LoadFromXML.
			writer.WriteElementString("UsedInQuery", this.UsedInQuery.ToString());

			writer.WriteEndElement();

		}

		/// <summary>
		/// Returns Name, which may be null for a parameter built from a rejected node.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
		#endregion
	}

	/// <summary>
	/// Summary description for ReportParameterCollection.
	/// </summary>
	public class ReportParameterCollection : List<ReportParameter>
	{
		#region Private Fields
		
		internal const string XmlName = "ReportParameters";
		
		#endregion

		#region Constructors

		public ReportParameterCollection()
		{
		}

		public ReportParameterCollection(XmlNode node):this()
		{
			LoadFromXML(node);
		}
		#endregion

		#region Public Methods
		
		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
			{
				return;
			}

			// As in ParameterValueCollection, parameters are appended to the existing items and
			// are not replaced.
			foreach (XmlNode xmlNode in node.ChildNodes)
			{
				if (xmlNode.Name == "ReportParameter")
				{
					// Each parameter element must carry a Name attribute, or ReportParameter's
					// loader throws and the whole collection load stops.
					Add(new ReportParameter(xmlNode));
				}
			}
		}
		
		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			// An empty collection writes no ReportParameters element at all.
			if (this.Count == 0)
			{
				return;
			}

			writer.WriteStartElement(ReportParameterCollection.XmlName);
			foreach (ReportParameter param in this)
			{
				param.Write(writer, version);
			}
			writer.WriteEndElement();
		}

		#endregion
	}

	/// <summary>
	/// Summary description for ValidValues.
	/// </summary>
	public class ValidValues
	{
		#region	Private Fields

		internal const string XmlName = "ValidValues";
		/// <summary>
		/// Either field may be null. ReportParameter.Write checks them before calling Write, but
		/// Write on its own still emits an empty ValidValues element when both are null.
		/// </summary>
		DataSetReference dataSetReference;
		ParameterValueCollection values;
		
		#endregion

		#region Public Properties

		public DataSetReference DataSetReference
		{
			get
			{
				return dataSetReference;
			}
			set
			{
				dataSetReference = value;
			}
		}

		public ParameterValueCollection Values
		{
			get
			{
				return values;
			}
			set
			{
				values = value;
			}
		}
		#endregion

		#region Constructors

		public ValidValues()
		{
		}

		public ValidValues(XmlNode node)
		{
			LoadFromXML(node);
		}

		#endregion

		#region Public Methods
		
		public void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName)
			{
				return;
			}
			foreach (XmlNode xmlNode in node.ChildNodes)
			{
				// Children with no text are skipped. Both a reference and a value list can be
				// loaded and written together.
				if (!String.IsNullOrEmpty(xmlNode.InnerText))
				{
					if (xmlNode.Name == "DataSetReference")
					{
						this.dataSetReference = new DataSetReference(xmlNode);
					}
					else if (xmlNode.Name == "ParameterValues")
					{
						// A later ParameterValues element replaces the collection built from an
						// earlier one.
						this.values = new ParameterValueCollection(xmlNode);
					}
				}
			}
		}

		public void Write(XmlWriter writer, RDLVersion.Version version, bool floatValue = false)
		{
			writer.WriteStartElement(ValidValues.XmlName);
			// The reference is written before the value list, so a load followed by a save keeps
			// this order.
			if (this.dataSetReference != null)
			{
				DataSetReference.Write(writer, version);
			}
			if (this.values != null)
			{
				// An empty collection writes nothing here, which leaves the ValidValues element
				// with only the reference, if there is one.
				this.values.Write(writer, version, floatValue);
			}
			writer.WriteEndElement();
		}
		#endregion
	}
}
