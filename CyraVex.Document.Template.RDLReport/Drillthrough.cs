/*
 * Holds a drillthrough action of a report template and moves it between objects and XML.
 * LoadFromXML fills the target report name and parameter collection from a Drillthrough element,
 * and Write emits the same element back, leaving out an empty name or a null parameter collection.
 */
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// Drillthrough action: the target report and the parameters passed to it.
	/// </summary>
	public class Drillthrough
	{
		internal const string XmlName = "Drillthrough";

		/// <summary>
		/// Prefix a viewer may put before the target report's path.
		/// </summary>
		public const string URIPrefix = "cyravex:";

		private string reportName;
		private ParameterCollection parameters;

		public string ReportName
		{
			get { return reportName; }
			set { reportName = value; }
		}

		public ParameterCollection Parameters
		{
			get { return parameters; }
			set { parameters = value; }
		}

		public Drillthrough(XmlNode node)
		{
			LoadFromXML(node);
		}

		public Drillthrough(string reportName)
			: this(reportName, null)
		{
		}

		public Drillthrough(string reportName, ParameterCollection parameters)
		{
			this.reportName = reportName;
			this.parameters = parameters;
		}

		public void Write(XmlWriter writer, RDLVersion.Version version)
		{
			writer.WriteStartElement(XmlName);
			if (!string.IsNullOrEmpty(ReportName))
				writer.WriteElementString("ReportName", ReportName);
			if (parameters != null)
				parameters.Write(writer, version);
			writer.WriteEndElement();
		}

		public void LoadFromXML(XmlNode node)
		{
			// Any other node leaves the fields untouched, so the XmlNode constructor then gives an
			// object with a null name and null parameters.
			if (node == null || node.Name != XmlName)
				return;

			foreach (XmlNode child in node.ChildNodes)
			{
				// Unknown children are skipped, and a repeated ReportName keeps the last one.
				if (child.Name == "ReportName")
					ReportName = child.InnerText;
				else if (child.Name == ParameterCollection.XmlName)
					parameters = new ParameterCollection(child);
			}
		}
	}
}
