/*
 * Holds one chart area of a report definition and converts it between XML and objects. LoadFromXML
 * fills the fields from a ChartArea element's Name attribute and its child elements, choosing by
 * each child's name which field to set or which nested type to build from that child. Write emits
 * the same element and hands each non-null nested part to that part's own Write, along with the
 * version. Write always emits children in a fixed order, while LoadFromXML accepts them in any
 * order.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Summary description for ChartArea.
	/// </summary>
	public class ChartArea 
	{
		private String name;
		public String Name 
		{
			get { return  name;  }
			set {  name = value; }
		}

		private bool hidden;
		public bool Hidden 
		{
			get { return  hidden;  }
			set {  hidden = value; }
		}

		private ChartCategoryAxes chartCategoryAxes;
		public ChartCategoryAxes ChartCategoryAxes 
		{
			get { return  chartCategoryAxes;  }
			set {  chartCategoryAxes = value; }
		}

		private ChartValueAxes chartValueAxes;
		public ChartValueAxes ChartValueAxes 
		{
			get { return  chartValueAxes;  }
			set {  chartValueAxes = value; }
		}

		private ChartThreeDProperties chartThreeDProperties;
		public ChartThreeDProperties ChartThreeDProperties 
		{
			get { return  chartThreeDProperties;  }
			set {  chartThreeDProperties = value; }
		}

		private Style style;
		public Style Style 
		{
			get { return  style;  }
			set {  style = value; }
		}

		private AlignOrientation alignOrientation;
		public AlignOrientation AlignOrientation 
		{
			get { return  alignOrientation;  }
			set {  alignOrientation = value; }
		}

		private ChartAlignType chartAlignType;
		public ChartAlignType ChartAlignType 
		{
			get { return  chartAlignType;  }
			set {  chartAlignType = value; }
		}

		private String alignWithChartArea;
		public String AlignWithChartArea 
		{
			get { return  alignWithChartArea;  }
			set {  alignWithChartArea = value; }
		}

		private ChartElementPosition chartElementPosition;
		public ChartElementPosition ChartElementPosition 
		{
			get { return  chartElementPosition;  }
			set {  chartElementPosition = value; }
		}

		private ChartInnerPlotPositon chartInnerPlotPosition;
		public ChartInnerPlotPositon ChartInnerPlotPosition 
		{
			get { return  chartInnerPlotPosition;  }
			set {  chartInnerPlotPosition = value; }
		}

		private bool equallySizedAxesFont;
		public bool EquallySizedAxesFont 
		{
			get { return  equallySizedAxesFont;  }
			set {  equallySizedAxesFont = value; }
		}

		/// <summary>
		/// Nested parts stay null here, so Write skips them until they are set.
		/// </summary>
		public ChartArea()
		{
		}

		/// <summary>
		/// A null node, or one with a different name, leaves every field at its default because
		/// LoadFromXML returns early.
		/// </summary>
		public ChartArea(XmlNode node) 
		{
			LoadFromXML(node);
		}

		internal static String XmlName = "ChartArea";
		/// <summary>
		/// The version is passed unchanged to each nested Write, and the elements written here are
		/// the same for every version.
		/// </summary>
		public void Write(XmlWriter writer, RDLVersion.Version version) 
		{
			writer.WriteStartElement(XmlName);

			// Name is written as an attribute, not as a child element. LoadFromXML reads it back
			// the same way.
			writer.WriteAttributeString("Name", name);

			// Booleans are written in lowercase, so True becomes "true". Convert.ToBoolean reads
			// either case back.
			writer.WriteElementString ("Hidden", hidden.ToString().ToLower());

			if (chartCategoryAxes != null)
				chartCategoryAxes.Write(writer, version);

			if (chartValueAxes != null)
				chartValueAxes.Write(writer, version);

			if (chartThreeDProperties != null)
				chartThreeDProperties.Write(writer, version);

			if (style != null)
				style.Write(writer, version);

			// Default orientation is left out of the output, which keeps files that never set it
			// unchanged.
			if (alignOrientation != CyraVex.Document.Template.RDLReport.AlignOrientation.None)
				writer.WriteElementString ("AlignOrientation", alignOrientation.ToString());

			if (chartAlignType != null)
				chartAlignType.Write(writer, version);

			// An empty alignment target is treated as unset and not written.
			if (alignWithChartArea != null && alignWithChartArea != "")
				writer.WriteElementString ("AlignWithChartArea", alignWithChartArea);

			if (chartElementPosition != null)
				chartElementPosition.Write(writer, version);

			if (chartInnerPlotPosition != null)
				chartInnerPlotPosition.Write(writer, version);

			// Hidden and EquallySizedAxesFont are always written, even when false, unlike the
			// optional parts above.
			writer.WriteElementString ("EquallySizedAxesFont", equallySizedAxesFont.ToString().ToLower());

			writer.WriteEndElement();
		}

		/// <summary>
		/// Fields with no matching child keep their earlier values, so loading into a reused
		/// instance mixes old and new data. A repeated child overwrites the earlier one, so the
		/// last one wins.
		/// </summary>
		public void LoadFromXML(XmlNode node) 
		{
			if (node == null || node.Name != XmlName)
				return;

			// Throws if the Name attribute is missing, because the indexer returns null.
			name = node.Attributes["Name"].Value;

			foreach (XmlNode cNode in node.ChildNodes) 
			{
				// Children with unknown names are ignored. Convert.ToBoolean throws on text other
				// than true or false, and Enum.Parse throws on a name that is not a member of
				// AlignOrientation. ChartInnerPlotPosition is matched by a literal string, not by
				// an XmlName field.
				if		(cNode.Name == "Hidden" )
					hidden = Convert.ToBoolean (cNode.InnerText);
				else if (cNode.Name == ChartCategoryAxes.XmlName)
					chartCategoryAxes = new ChartCategoryAxes(cNode);
				else if (cNode.Name == ChartValueAxes.XmlName)
					chartValueAxes = new ChartValueAxes(cNode);
				else if (cNode.Name == ChartThreeDProperties.XmlName)
					chartThreeDProperties = new ChartThreeDProperties(cNode);
				else if (cNode.Name == "Style" )
					style = new Style(cNode);
				else if (cNode.Name == "AlignOrientation" )
					alignOrientation = (AlignOrientation) Enum.Parse(typeof(AlignOrientation), cNode.InnerText );
				else if (cNode.Name == ChartAlignType.XmlName)
					chartAlignType = new ChartAlignType(cNode);
				else if (cNode.Name == "AlignWithChartArea" )
					alignWithChartArea = cNode.InnerText;
				else if (cNode.Name == ChartElementPosition.XmlName)
					chartElementPosition = new ChartElementPosition(cNode);
				else if (cNode.Name == "ChartInnerPlotPosition" )
					chartInnerPlotPosition = new ChartInnerPlotPositon(cNode);
				else if (cNode.Name == "EquallySizedAxesFont" )
					equallySizedAxesFont = Convert.ToBoolean (cNode.InnerText);

			}
		}
	}
}
