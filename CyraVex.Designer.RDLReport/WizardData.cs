/*
 * Holds wizard settings for list and table elements and round-trips them through XML. WizardField
 * pairs a field name with an aggregation, and WizardFields is a dictionary of fields keyed by
 * field name, written inside a WizardFields element. ListWizardData and TableWizardData group
 * several WizardFields sets with scalar options. Each ToXml writes its children in a fixed order,
 * and the matching FromXml reads them in that same order, keeping the current value when an
 * expected element is not found. Clone writes an instance to memory and reads it into a new one,
 * producing new nested dictionaries and fields.
 */
namespace CyraVex.Designer.RDLReport
{
	using System;
	using System.Xml;
	using System.Text;
	using System.Collections.Generic;
	using System.IO;
	using CyraVex.Types.Util;

	/// <summary>
	/// A single field with the aggregation applied to it. When read from XML, its FieldName becomes
	/// its key in WizardFields.
	/// </summary>
	public class WizardField
	{
		/// <summary>
		/// Starts empty rather than null, so a field read from XML that has no FieldName element
		/// still writes an empty FieldName element.
		/// </summary>
		private string fieldName = "";
		private AggregationType aggregation;
		public string FieldName
		{
			get { return fieldName; }
			set { fieldName = value; }
		}
		public AggregationType Aggregation
		{
			get { return aggregation; }
			set { aggregation = value; }
		}

		public WizardField(string fieldName, AggregationType aggregation)
		{
			this.fieldName = fieldName;
			this.aggregation = aggregation;
		}

		/// <summary>
		/// Reads from the reader's current position and leaves the reader past the Aggregation
		/// content, which is where WizardFields.FromXml continues its loop.
		/// </summary>
		public WizardField(XmlReader xml)
		{
			FromXml(xml);
		}

		public void FromXml(XmlReader xml)
		{
			XmlUtil.ReadTo(xml, "FieldName");
			// Checking the name after ReadTo means a missing FieldName leaves fieldName unchanged
			// instead of reading some other element's content.
			if (xml.Name == "FieldName")
			{
				// ReadElementContentAsString also moves the reader past the element's end tag.
				fieldName = xml.ReadElementContentAsString();
			}
			XmlUtil.ReadTo(xml, "Aggregation");
			if (xml.Name == "Aggregation")
			{
				// Enum.Parse is case-sensitive and throws ArgumentException for text that is not
				// an AggregationType name. Names written by ToXml through ToString parse back to
				// the same value.
				aggregation = (AggregationType)Enum.Parse(typeof(AggregationType), xml.ReadElementContentAsString());
			}
		}
		public void ToXml(XmlWriter xml)
		{
			xml.WriteStartElement("WizardField");
			xml.WriteElementString("FieldName", fieldName);
			xml.WriteElementString("Aggregation", aggregation.ToString());
			xml.WriteEndElement();
		}
	}


	#region WizardFields

	public class WizardFields : Dictionary<string, WizardField>
	{
		public WizardFields()
		{
		}

		public WizardFields(XmlReader xml)
		{
			FromXml(xml);
		}

		/// <summary>
		/// Replaces the whole contents with the WizardField children of the next WizardFields
		/// element.
		/// </summary>
		public void FromXml(XmlReader xml)
		{
			Clear();
			XmlUtil.ReadTo(xml, "WizardFields");
			// The loop ends at the WizardFields end tag, immediately for an empty WizardFields
			// element, or when the reader runs out of input.
			do
			{
				if (xml.Name == "WizardField" && xml.IsStartElement())
				{
					WizardField field = null;
					// If the WizardField constructor throws, field stays null, so nothing is added
					// and the exception propagates. A duplicate FieldName makes base.Add throw
					// ArgumentException, which stops reading while keeping the first entry.
					try
					{
						field = new WizardField(xml);
					}
					finally
					{
						if (field != null)
						{
							base.Add(field.FieldName, field);
						}
					}
				}
				// The first pass sees the WizardFields start tag itself: a non-empty one continues
				// into its children, and an empty one ends the loop at once. Later, the end tag
				// ends it. WizardField elements never match this name, so they don't stop the
				// loop.
				if (xml.Name == "WizardFields" && (xml.IsStartElement() == false || xml.IsEmptyElement == true))
				{
					break;
				}
			}
			while (xml.Read()) ;
		}

		/// <summary>
		/// Wraps the entries in a WizardFields element; callers add an outer element naming the
		/// set, such as Groupings. Dictionary keys are not written: on reading, keys are rebuilt
		/// from FieldName, so an entry stored under a different key comes back under its FieldName.
		/// </summary>
		public void ToXml(XmlWriter xml)
		{
			xml.WriteStartElement("WizardFields");
			foreach (WizardField field in Values)
			{
				field.ToXml(xml);
			}
			xml.WriteEndElement();
		}
	}

	#endregion

	#region ListWizardData

	public class ListWizardData : ICloneable
	{
		private string elementName = "";
		private string measureSpaceName = "";
		/// <summary>
		/// Each set starts as an empty collection, so ToXml writes an empty WizardFields element
		/// for a set never filled.
		/// </summary>
		private WizardFields availableFields = new WizardFields();
		private WizardFields groupings = new WizardFields();
		private WizardFields values = new WizardFields();

		public ListWizardData() { }

		public ListWizardData(XmlReader xml)
		{
			FromXml(xml);
		}

		public string ElementName
		{
			get { return elementName; }
			set { elementName = value; }
		}
		public string MeasureSpaceName
		{
			get { return measureSpaceName; }
			set { measureSpaceName = value; }
		}
		public WizardFields AvailableFields
		{
			get { return availableFields; }
			set { availableFields = value; }
		}
		public WizardFields Groupings
		{
			get { return groupings; }
			set { groupings = value; }
		}
		public WizardFields Values
		{
			get { return values; }
			set { values = value; }
		}

		/// <summary>
		/// Reads the same elements ToXml writes, in that order, starting from ElementName rather
		/// than the ListWizardData wrapper. An element that is not found leaves the current value,
		/// so a missing Groupings keeps the existing set.
		/// </summary>
		public void FromXml(XmlReader xml)
		{
			XmlUtil.ReadTo(xml, "ElementName");
			if (xml.Name == "ElementName")
			{
				elementName = xml.ReadElementContentAsString();
			}
			XmlUtil.ReadTo(xml, "MeasureSpaceName");
			if (xml.Name == "MeasureSpaceName")
			{
				measureSpaceName = xml.ReadElementContentAsString();
			}
			XmlUtil.ReadTo(xml, "AvailableFields");
			if (xml.Name == "AvailableFields")
			{
				// Each set is replaced by a new WizardFields built from the reader, not merged
				// into the old one.
				availableFields = new WizardFields(xml);
			}
			XmlUtil.ReadTo(xml, "Groupings");
			if (xml.Name == "Groupings")
			{
				groupings = new WizardFields(xml);
			}
			XmlUtil.ReadTo(xml, "Values");
			if (xml.Name == "Values")
			{
				values = new WizardFields(xml);
			}
		}

		public void ToXml(XmlWriter xml)
		{
			xml.WriteStartElement("ListWizardData");
			xml.WriteElementString("ElementName", elementName);
			xml.WriteElementString("MeasureSpaceName", measureSpaceName);
			xml.WriteStartElement("AvailableFields");
			availableFields.ToXml(xml);
			xml.WriteEndElement();
			xml.WriteStartElement("Groupings");
			groupings.ToXml(xml);
			xml.WriteEndElement();
			xml.WriteStartElement("Values");
			values.ToXml(xml);
			xml.WriteEndElement();
			xml.WriteEndElement();
		}

		/// <summary>
		/// Makes a deep copy through serialization: every WizardFields and WizardField in the
		/// result is a new object, so editing the clone's sets leaves this instance unchanged.
		/// </summary>
		public object Clone()
		{
			MemoryStream mStream = new MemoryStream();
			XmlWriter xmlW = new XmlTextWriter(mStream, Encoding.UTF8);
			this.ToXml(xmlW);
			// Flush pushes the writer's buffered output into mStream before its buffer is handed
			// to the reader; without it the reader could see an incomplete document.
			xmlW.Flush();
			XmlReader xmlR = new XmlTextReader(new MemoryStream(mStream.GetBuffer()));
			ListWizardData result = new ListWizardData();
			result.FromXml(xmlR);
			return result;
		}
	}

	#endregion

	#region TableWizardData

	public class TableWizardData : ICloneable
	{
		private string elementName = "";
		private string measureSpaceName = "";
		private WizardFields availableFields = new WizardFields();
		private WizardFields groupings = new WizardFields();
        private WizardFields detailsLevel = new WizardFields();
        private WizardFields values = new WizardFields();
        /// <summary>
        /// These defaults apply to instances created directly and stay in place for any option
        /// missing from XML read by FromXml: group headers, drill-down and expanded groups on,
        /// Slate style, summaries off.
        /// </summary>
        private bool showGroupHeaders = true;
		private bool switchOnDrillDown = true;
		private bool expandAllGroups = true;
		private string style = "Slate";
		private bool showHeaderSummary = false;
		private bool showFooterSummary = false;

		public TableWizardData() { }

		public TableWizardData(XmlReader xml)
		{
			FromXml(xml);
		}

		public string ElementName
		{
			get { return elementName; }
			set { elementName = value; }
		}
		public string MeasureSpaceName
		{
			get { return measureSpaceName; }
			set { measureSpaceName = value; }
		}
		public WizardFields AvailableFields
		{
			get { return availableFields; }
			set { availableFields = value; }
		}
		public WizardFields Groupings
		{
			get { return groupings; }
			set { groupings = value; }
		}
        public WizardFields DetailsLevel
        {
            get { return detailsLevel; }
            set { detailsLevel = value; }
        }
        public WizardFields Values
		{
			get { return values; }
			set { values = value; }
		}
		public bool ShowGroupHeaders
		{
			get { return showGroupHeaders; }
			set { showGroupHeaders = value; }
		}
		public bool SwitchOnDrillDown
		{
			get { return switchOnDrillDown; }
            set { switchOnDrillDown = value; }
        }
		public bool ExpandAllGroups
		{
			get { return expandAllGroups; }
            set { expandAllGroups = value; }
        }
		public string Style
		{
			get { return style; }
            set { style = value; }
        }
        public bool ShowHeaderSummary
        {
            get { return showHeaderSummary; }
            set { showHeaderSummary = value; }
        }

        public bool ShowFooterSummary
        {
            get { return showFooterSummary; }
            set { showFooterSummary = value; }
        }

        /// <summary>
        /// Follows ToXml's order. DetailsLevel sits between Groupings and Values, and the boolean
        /// and Style options come after the four sets.
        /// </summary>
        public void FromXml(XmlReader xml)
		{
			XmlUtil.ReadTo(xml, "ElementName");
			if (xml.Name == "ElementName")
			{
				elementName = xml.ReadElementContentAsString();
			}
			XmlUtil.ReadTo(xml, "MeasureSpaceName");
			if (xml.Name == "MeasureSpaceName")
			{
				measureSpaceName = xml.ReadElementContentAsString();
			}
			XmlUtil.ReadTo(xml, "AvailableFields");
			if (xml.Name == "AvailableFields")
			{
				availableFields = new WizardFields(xml);
			}
			XmlUtil.ReadTo(xml, "Groupings");
			if (xml.Name == "Groupings")
			{
				groupings = new WizardFields(xml);
			}
            XmlUtil.ReadTo(xml, "DetailsLevel");
            if (xml.Name == "DetailsLevel")
            {
                detailsLevel = new WizardFields(xml);
            }
            XmlUtil.ReadTo(xml, "Values");
			if (xml.Name == "Values")
			{
				values = new WizardFields(xml);
			}
			XmlUtil.ReadTo(xml, "ShowGroupHeaders");
			if (xml.Name == "ShowGroupHeaders")
			{
				// ReadElementContentAsBoolean accepts xs:boolean text, including the lowercase
				// true and false that ToXml writes, and throws on other text.
				showGroupHeaders = xml.ReadElementContentAsBoolean();
			}
			XmlUtil.ReadTo(xml, "SwitchOnDrillDown");
			if (xml.Name == "SwitchOnDrillDown")
			{
				switchOnDrillDown = xml.ReadElementContentAsBoolean();
			}
			XmlUtil.ReadTo(xml, "ExpandAllGroups");
			if (xml.Name == "ExpandAllGroups")
			{
				expandAllGroups = xml.ReadElementContentAsBoolean();
			}
			XmlUtil.ReadTo(xml, "Style");
			if (xml.Name == "Style")
			{
				style = xml.ReadElementContentAsString();
			}
			XmlUtil.ReadTo(xml, "ShowHeaderSummary");
			if (xml.Name == "ShowHeaderSummary")
			{
				showHeaderSummary = xml.ReadElementContentAsBoolean();
			}
			XmlUtil.ReadTo(xml, "ShowFooterSummary");
			if (xml.Name == "ShowFooterSummary")
			{
				showFooterSummary = xml.ReadElementContentAsBoolean();
			}
		}

		public void ToXml(XmlWriter xml)
		{
			xml.WriteStartElement("TableWizardData");
			xml.WriteElementString("ElementName", elementName);
			xml.WriteElementString("MeasureSpaceName", measureSpaceName);
			xml.WriteStartElement("AvailableFields");
			availableFields.ToXml(xml);
			xml.WriteEndElement();
			xml.WriteStartElement("Groupings");
			groupings.ToXml(xml);
			xml.WriteEndElement();
            xml.WriteStartElement("DetailsLevel");
            detailsLevel.ToXml(xml);
            xml.WriteEndElement();
            xml.WriteStartElement("Values");
			values.ToXml(xml);
			xml.WriteEndElement();
			// Booleans are written as lowercase literals because bool.ToString gives True and
			// False, which xs:boolean parsing rejects on reading.
			xml.WriteElementString("ShowGroupHeaders", showGroupHeaders ? "true" : "false");
			xml.WriteElementString("SwitchOnDrillDown", switchOnDrillDown ? "true" : "false");
			xml.WriteElementString("ExpandAllGroups", expandAllGroups ? "true" : "false");
			xml.WriteElementString("Style", style);
			xml.WriteElementString("ShowHeaderSummary", showHeaderSummary ? "true" : "false");
			xml.WriteElementString("ShowFooterSummary", showFooterSummary ? "true" : "false");
			xml.WriteEndElement();
		}

		/// <summary>
		/// The same serialize-then-read copy as ListWizardData.Clone, also carrying DetailsLevel
		/// and the option flags into the new instance.
		/// </summary>
		public object Clone()
		{
			MemoryStream mStream = new MemoryStream();
			XmlWriter xmlW = new XmlTextWriter(mStream, Encoding.UTF8);
			this.ToXml(xmlW);
			xmlW.Flush();
			XmlReader xmlR = new XmlTextReader(new MemoryStream(mStream.GetBuffer()));
			TableWizardData result = new TableWizardData();
			result.FromXml(xmlR);
			return result;
		}
	}

	#endregion
}
