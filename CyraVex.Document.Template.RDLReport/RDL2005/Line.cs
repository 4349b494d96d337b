using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
	/// <summary>
	/// Represent a rule drawn as a single line.
	/// </summary>
	public class Line : ReportItem
	{
		internal const string XmlName = "Line";

		/// <summary>
		/// Writes report item information (such as Image, Line, Map) a class to xml.
		/// </summary>
		/// <param name="writer">XmlWriter</param>
		public override void Write(XmlWriter writer)
		{
			writer.WriteStartElement(XmlName);

			base.Write(writer);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Load report item information (such as Image, Line, Map) a class according to xml data.
		/// </summary>
		/// <param name="node">data</param>
		public override void LoadFromXML(XmlNode node)
		{
			if (node == null || node.Name != XmlName) return;

			base.LoadFromXML(node);
		}

		/// <summary>
		/// New lines get a solid border by default so they are visible when first drawn.
		/// </summary>
		public Line() : base(null)
		{
			this.Style.BorderStyle.Default = BorderStyleEnum.Solid;
		}

		public Line(string name)
			: base(name)
		{
			this.Style.BorderStyle.Default = BorderStyleEnum.Solid;
		}

		/// <summary>
		/// Unlike the other constructors, this one does not set a solid border, so a loaded line
		/// shows only the border read from the XML.
		/// </summary>
		public Line(XmlNode node)
            : base(null)
		{
			LoadFromXML(node);
		}
	}
}
