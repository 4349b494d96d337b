using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
	/// <summary>
	/// Represent a two- dimensional graphical image.
	/// </summary>
	public class Image : ReportItem
	{
		internal const string XmlName = "Image";

		/// <summary>
		/// Indicate where the image is coming from
		/// </summary>
		public SourceEnum Source
		{
			get { return source; }
			set { source = value; }
		} SourceEnum source = SourceEnum.Embedded;

		string value;
		/// <summary>
		/// The value of the image. How to interpret the value is dependent on the type of Source.
		/// </summary>
		public string Value
		{
			get { return this.value; }
			set { this.value = value; }
		}

		string mimeType;
		/// <summary>
		/// The value of this property indicates the type of image being drawn. 
		/// This is used to correctly display the image in the browser.
		/// Possible values: "image/bmp", "image/jpeg", "image/gif", "image/png", "image/x-png"。
		/// </summary>
		public string MIMEType
		{
			get { return mimeType; }
			set { mimeType = value; }
		}

		/// <summary>
		/// How to deal with images larger than the image region.
		/// </summary>
		public SizingEnum Sizing
		{
			get { return sizing; }
			set { sizing = value; }
		} SizingEnum sizing = SizingEnum.Fit;

		public Image() : this("") { }

		public Image(string name) : base(name) { }

		public Image(XmlNode node)
		{
			LoadFromXML(node);
		}

		/// <summary>
		/// Order is fixed: base item elements first, then Source, Value, MIMEType and Sizing.
		/// </summary>
		public override void Write(XmlWriter writer)
		{
			writer.WriteStartElement(XmlName);

			base.Write(writer);

			writer.WriteElementString("Source", Source.ToString());
			// A null value is still written as an empty Value element, so the element is always
			// present on output.
			if (Value == null)
			{
				writer.WriteElementString("Value", "");
			}
			else
			{
				writer.WriteElementString("Value", Value);
			}
			writer.WriteElementString("MIMEType", MIMEType);
			writer.WriteElementString("Sizing", Sizing.ToString());

			writer.WriteEndElement();
		}

		public override void LoadFromXML(XmlNode node)
		{
			// Any other element name leaves the image untouched, so a mismatched node loads
			// nothing and raises no error.
			if (node == null || node.Name != XmlName) return;

			base.LoadFromXML(node);

			foreach (XmlNode n in node.ChildNodes)
			{
				if (n.Name == "Source")
				{
					// An empty Source keeps the current value, Embedded by default; an unknown
					// name makes Enum.Parse throw.
					if (!string.IsNullOrEmpty(n.InnerText))
					{
						Source = (SourceEnum)Enum.Parse(typeof(SourceEnum), n.InnerText);
					}
				}
				else if (n.Name == "Value")
				{
					Value = n.InnerText;
				}
				else if (n.Name == "MIMEType")
				{
					MIMEType = n.InnerText;
				}
				else if (n.Name == "Sizing")
				{
					// An empty Sizing keeps Fit; a name that SizingEnum does not define throws.
					if (!string.IsNullOrEmpty(n.InnerText))
					{
						Sizing = (SizingEnum)Enum.Parse(typeof(SizingEnum), n.InnerText);
					}
				}
			}
		}
	}
}
