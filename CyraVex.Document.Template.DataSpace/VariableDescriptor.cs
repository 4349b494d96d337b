using System;
using System.ComponentModel;
using System.Xml;

using CyraVex.Types.Attribute;
using CyraVex.Types.Time;
using CyraVex.Document.Template.DataSpace.Strings;

namespace CyraVex.Document.Template.DataSpace
{
	/// <summary>
	/// The variable a data column (or order column, or preloader entry) takes its values from:
	/// variable group Id and variable Field, granularity, aggregation, data set, date range, object
	/// context and calculation model. Stored as a "Variable" element in the form the data engine
	/// reads (CyraVex.Types.Data.VariableDescriptor), with Granularity added.
	/// </summary>
	[TypeConverter(typeof(SimpleTypeConverter))]
	public sealed class VariableDescriptor
	{
		const string XML_ELEM_VARIABLE = "Variable";
		const Granularity DEFAULT_GRANULARITY = Granularity.Month;

		string id, field, condition;
		Granularity granularity = DEFAULT_GRANULARITY;
		DateRangeDescriptor dateRangeDesc = new DateRangeDescriptor();
		ContextGroupCollection objectContext = new ContextGroupCollection();
		CalculationModelList calculationModel;

		/// <summary>
		/// owner: the column or preloader the variable belongs to; the descriptor does not keep it.
		/// </summary>
		public VariableDescriptor(object owner, string variableId, string variableField, Granularity variableGranularity)
		{
			id = variableId;
			field = variableField;
			granularity = variableGranularity;
			calculationModel = new CalculationModelList(this);
		}

		public VariableDescriptor(object owner, string variableId, Granularity variableGranularity)
			: this(owner, variableId, null, variableGranularity)
		{
		}

		public VariableDescriptor(object owner)
			: this(owner, null, null, DEFAULT_GRANULARITY)
		{
		}

		public VariableDescriptor()
			: this(null)
		{
		}

		public string Id { get { return id; } set { id = value; } }

		public string Field { get { return field; } set { field = value; } }

		public Granularity Granularity { get { return granularity; } set { granularity = value; } }

		public VariableAggregation Aggregation { get; set; }

		/// <summary>The data set (version) of the values; null for the default one.</summary>
		public VariableDataSet Version { get; set; }

		public DateRangeDescriptor DateRangeDesc { get { return dateRangeDesc; } set { dateRangeDesc = value; } }

		public DatePointDescriptor DateFrom { get { return dateRangeDesc.Start; } }

		public DatePointDescriptor DateTo { get { return dateRangeDesc.Stop; } }

		public ContextGroupCollection ObjectContext { get { return objectContext; } set { objectContext = value; } }

		public CalculationModelList CalculationModel { get { return calculationModel; } set { calculationModel = value; } }

		// Names and texts the repository gives the variable; kept while editing, not written.
		public string DBVariableGroupName { get; set; }
		public string DBVariableName { get; set; }
		public VariableDescription Description { get; set; }
		public VariableOutputFormat OutputFormat { get; set; }

		/// <summary>The preloader listing this variable, set by PreLoader, and its place there.</summary>
		public PreLoader PreLoader { get; set; }
		public int Index { get; set; }

		public bool IsValid
		{
			get { return !string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(field); }
		}

		/// <summary>The audit columns of a variable: who and when changed a value.</summary>
		public bool AuditUserVariable
		{
			get { return field == CyraVex.Objects.CyraVexVariable.COLUMN_AUDIT_USER; }
		}

		public bool AuditDateVariable
		{
			get { return field == CyraVex.Objects.CyraVexVariable.COLUMN_AUDIT_DATE; }
		}

		public void CopyTo(VariableDescriptor target, bool copyObjectContext)
		{
			target.id = id;
			target.field = field;
			target.condition = condition;
			target.granularity = granularity;
			target.Aggregation = Aggregation;
			target.Version = Version;
			target.dateRangeDesc = (DateRangeDescriptor)dateRangeDesc.Clone();
			if (copyObjectContext)
				target.objectContext = objectContext.Clone();
			target.calculationModel = calculationModel.MakeCopy(target);
			target.DBVariableGroupName = DBVariableGroupName;
			target.DBVariableName = DBVariableName;
			target.Description = Description;
			target.OutputFormat = OutputFormat;
		}

		public override string ToString()
		{
			return IsValid ? id + "." + field : string.Empty;
		}

		/// <summary>
		/// Reads the Variable element the reader is on, leaving it on the element's end.
		/// </summary>
		public void ReadXml(XmlReader xml)
		{
			id = xml.GetAttribute("Id");
			field = xml.GetAttribute("Field");
			condition = xml.GetAttribute("Condition");
			Aggregation = (VariableAggregation)Helper.TryParseInt(xml.GetAttribute("Aggregate"), 0);
			Version = xml.GetAttribute("Version");
			granularity = Helper.TryParseEnum(xml.GetAttribute("Granularity"), DEFAULT_GRANULARITY);
			if (xml.IsEmptyElement)
				return;
			while (xml.Read())
			{
				if (xml.NodeType == XmlNodeType.Element)
				{
					switch (xml.Name)
					{
						case DateRangeDescriptor.TAG:
							dateRangeDesc.ReadFromXml(xml);
							break;
						case "ObjContext":
							objectContext.ReadXml(xml);
							break;
						case CalculationModelList.XML_ELEM_CALCULATIONMODEL:
							calculationModel.ReadXml(xml);
							break;
					}
				}
				else if (xml.NodeType == XmlNodeType.EndElement && xml.Name == XML_ELEM_VARIABLE)
					break;
			}
		}

		public void WriteXml(XmlWriter xml)
		{
			xml.WriteStartElement(XML_ELEM_VARIABLE);
			xml.WriteAttributeString("Id", id);
			xml.WriteAttributeString("Field", field);
			if (condition != null)
				xml.WriteAttributeString("Condition", condition);
			if (Aggregation != VariableAggregation.Sum)
				xml.WriteAttributeString("Aggregate", ((int)Aggregation).ToString());
			if (!string.IsNullOrEmpty(Version))
				xml.WriteAttributeString("Version", Version);
			if (granularity != DEFAULT_GRANULARITY)
				xml.WriteAttributeString("Granularity", ((int)granularity).ToString());
			dateRangeDesc.WriteToXml(xml);
			objectContext.WriteXml(xml);
			calculationModel.WriteXml(xml);
			xml.WriteFullEndElement();
		}
	}
}
