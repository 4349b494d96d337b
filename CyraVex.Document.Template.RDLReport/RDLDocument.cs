using System.Collections.Generic;
using System.Xml;
using CyraVex.Renderer.Chart;
using CyraVex.Types.Data;
using CyraVex.Types.Objects;

namespace CyraVex.Document.Template.RDLReport
{
	/// <summary>
	/// A saved report document as the report engine reads it: the RDL definition and the data
	/// space (with its default selection) that fills it. The document is a CyraVexReport element
	/// holding the RDL Report element and the kept extensions (CyraVexExtensions); a bare RDL file
	/// (root Report) reads too.
	/// </summary>
	public class RDLDocument
	{
		public const string XML_TAG = "CyraVexReport";

		public RDLDocument(XmlReader reader)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(reader);
			XmlElement root = doc.DocumentElement;
			if (root.Name == Report.XmlName)
			{
				RDLDefinition = root.OuterXml;
				return;
			}
			foreach (XmlNode node in root.ChildNodes)
			{
				if (node.Name == Report.XmlName)
					RDLDefinition = node.OuterXml;
				else if (node.Name == RDLExtensions.XML_TAG)
				{
					// The renderer's chart reads the kept dashboard chart's XML (chart templates).
					Extensions = new Dictionary<string, object>();
					foreach (XmlElement item in node.SelectNodes("Items/Item"))
					{
						BasicChart chart = new BasicChart();
						XmlReader itemReader = new XmlNodeReader(item);
						itemReader.MoveToContent();
						chart.ReadXml(itemReader);
						Extensions.Add(item.GetAttribute("Id"), chart);
					}
				}
				else if (node.Name == CyraVexDataSpace.XML_TAG)
				{
					CyraVexDataSpace dataSpace = new CyraVexDataSpace(new XmlNodeReader(node));
					DataSpaceIdStr = dataSpace.IdStr;
					DataSelection = dataSpace.Selection;
				}
			}
		}

		/// <summary>
		/// The RDL Report element as text.
		/// </summary>
		public string RDLDefinition { get; private set; }

		public string DataSpaceIdStr { get; private set; }

		public DataSelection DataSelection { get; private set; }

		/// <summary>
		/// Objects kept beside report items, by item name (chart templates, as the renderer's
		/// charts); null when none.
		/// </summary>
		public Dictionary<string, object> Extensions { get; private set; }
	}
}
