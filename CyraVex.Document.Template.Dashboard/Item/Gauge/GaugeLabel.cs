/*
 * Holds the settings of a gauge item's label and saves them as a GaugeLabel XML element: an
 * enabled flag, the text, the font and the alignment. In the property grid, Text, Font and
 * Alignment each name a callback through SimpleMethod, and each callback marks its property
 * read-only while Enabled is false. The constructor sets the defaults. ReadXml expects the layout
 * that WriteXml produces: Text, Enabled and Alignment attributes on the element, followed by a
 * Font child element.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;
using CyraVex.Types.Attribute.Specialized;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Enums.Item;

namespace CyraVex.Document.Template.Dashboard.Item.Gauge
{
	[TypeConverter(typeof(DashboardSubItemEnabledConverter))]
	public class GaugeLabel : DashboardSubItem
	{
		/// <summary>
		/// WriteXml writes this element name, and ReadXml advances to it before reading any
		/// attributes.
		/// </summary>
		public const string Tag = "GaugeLabel";

		private bool enabled;
		/// <summary>
		/// Hidden from the grid, yet its value decides whether the three visible properties can be
		/// edited.
		/// </summary>
		[SimpleLocalizeAttribute("Item.Gauge.GaugeLabel.Enabled", "Item.Gauge.GaugeLabel.Enabled.Description")]
		[SimpleOrder(1)]
		[Browsable(false)]
		public bool Enabled
		{
			get { return this.enabled; }
			set { this.enabled = value; }
		}

		private string text;
		[SimpleLocalizeAttribute("Item.Gauge.GaugeLabel.Text", "Item.Gauge.GaugeLabel.Text.Description")]
		[SimpleOrder(2)]
		[SimpleMethod("Text_Method")]
		public string Text
		{
			get { return this.text; }
			set { text = value; }
		}
		/// <summary>
		/// Named by the SimpleMethod attribute on Text; it makes Text read-only while the label is
		/// disabled.
		/// </summary>
		private void Text_Method(CyraVex.Types.Attribute.SimpleAttributes sa)
		{
			sa.IsReadOnly = !this.Enabled;
		}

		private FontInfo font;
		[SimpleLocalizeAttribute("Item.Gauge.GaugeLabel.Font", "Item.Gauge.GaugeLabel.Font.Description")]
		[SimpleOrder(3)]
		[SimpleMethod("Font_Method")]
		public FontInfo Font
		{
			get { return this.font; }
			set { this.font = value; }
		}
		private void Font_Method(CyraVex.Types.Attribute.SimpleAttributes sa)
		{
			sa.IsReadOnly = !this.Enabled;
		}

		private GaugeLabelAlignment alignment;
		[SimpleLocalizeAttribute("Item.Gauge.GaugeLabel.Alignment", "Item.Gauge.GaugeLabel.Alignment.Description")]
		[SimpleOrder(4)]
		[SimpleMethod("Alignment_Method")]
		public GaugeLabelAlignment Alignment
		{
			get { return this.alignment; }
			set { this.alignment = value; }
		}
		private void Alignment_Method(CyraVex.Types.Attribute.SimpleAttributes sa)
		{
			sa.IsReadOnly = !this.Enabled;
		}
		
		[Browsable(false)]
		public new GaugeItem Item
		{
			get { return (GaugeItem)base.Item; }
		}

		public GaugeLabel(GaugeItem item)
			: base(item)
		{
			// Defaults: the label starts disabled, with the text "{1}", a new font of size 20 and
			// top alignment.
			this.Enabled = false;
			this.Text = "{1}";
			this.Font = new FontInfo();
			this.Font.Size = 20;
			this.Alignment = GaugeLabelAlignment.Top;
		}

		#region Reader&Writer
		/// <include file="ReaderWriter.xml" path='ReaderWriter/ReadXml/Method[@name="1"]/*'/>
		public override void ReadXml(XmlReader reader)
		{
			this.ReadXml(reader, false);
		}

		/// <include file="ReaderWriter.xml" path='ReaderWriter/ReadXml/Method[@name="2"]/*'/>
		public override void ReadXml(XmlReader reader, bool styleOnly)
		{
			// The reader must be positioned on the GaugeLabel element, because GetAttribute reads
			// from the current node.
			XmlUtil.ReadTo(reader, Tag);

			// A missing Enabled attribute gives false. The Alignment value is stored as the enum's
			// integer, and 1 is the fallback handed to XmlUtil. A missing Text attribute makes
			// Text null, because XmlReader.GetAttribute returns null for an absent attribute.
			this.Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), false);
			this.Text = reader.GetAttribute("Text");
			this.Alignment = (GaugeLabelAlignment)XmlUtil.ToInt32(reader.GetAttribute("Alignment"), 1);

			// An empty Font element keeps the current Font, which is the constructor default on a
			// freshly built label; WriteXml writes an empty Font element when Font is null.
			XmlUtil.ReadTo(reader, "Font");
			if (reader.IsEmptyElement == false)
			{
				this.Font = new FontInfo(reader);
			}
		}

		/// <include file="ReaderWriter.xml" path='ReaderWriter/WriteXml/Method[@name="1"]/*'/>
		public override void WriteXml(XmlWriter writer)
		{
			this.WriteXml(writer, false);
		}

		/// <include file="ReaderWriter.xml" path='ReaderWriter/WriteXml/Method[@name="2"]/*'/>
		public override void WriteXml(XmlWriter writer, bool styleOnly)
		{
			writer.WriteStartElement(Tag);
			writer.WriteAttributeString("Text", this.Text);
			writer.WriteAttributeString("Enabled",  XmlUtil.ToString(this.Enabled));
			// Alignment is written as the enum's integer value, so ReadXml can cast it straight
			// back.
			writer.WriteAttributeString("Alignment", XmlUtil.ToString((int)this.Alignment));
			
			writer.WriteStartElement("Font");
			// A null Font still produces an empty Font element, which keeps ReadXml's
			// ReadTo(reader, "Font") step working.
			if (this.Font != null) { this.Font.WriteXml(writer); }
			writer.WriteEndElement();
			
			writer.WriteEndElement();
		}
		#endregion

		#region Methods
		/// <include file="Object.xml" path='Object/ToString/Method/*'/>
		public override string ToString()
		{
			// Returns an empty string, so nothing appears wherever the label's string form is
			// shown.
			return string.Empty;
		}
		#endregion
	}
}
