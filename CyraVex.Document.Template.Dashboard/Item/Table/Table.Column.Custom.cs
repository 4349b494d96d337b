/*
 * Holds one custom entry of a table column: a display text, an optional image, a background colour
 * and a minimum/maximum range, with XML load and save. The text is not stored on the object. It
 * lives in the owning TableItem's Globalization store under a per-instance Id, so the Id that
 * ReadXml reads back is what reconnects a loaded entry to its saved text. With styleOnly set, only
 * BackColor is read or written.
 */
namespace CyraVex.Document.Template.Dashboard.Item.Table
{
	public class TableColumnCustom : Base.DashboardSubItem
	{
		public const string Tag = "TableColumnCustom";

		/// <summary>
		/// Key into Item.Globalization for Text. It is a fresh GUID per instance until ReadXml
		/// replaces it with the saved one.
		/// </summary>
		private string Id;

		private Object.CyraVexImage image;

		private System.Drawing.Color backColor;

		private Dashboard.Data.DataSpaceValueEx minimum;
		private Dashboard.Data.DataSpaceValueEx maximum;

		/// <summary>표시 문자 속성을 참조하거나 설정합니다.</summary>
		[Types.Attribute.SimpleLocalize("Item.Table.TableColumnCustom.Text", "Item.Table.TableColumnCustom.Text.Description")]
		[Types.Attribute.SimpleOrder(1)]
		public string Text
		{
			// The lookup goes through the owner's Globalization by Id, so changing Id after the
			// text is set makes Text read a different entry.
			get { return this.Item.Globalization.GetString(this.Id, "Globalization.Table.TableColumnCustom.Text"); }
			set { this.Item.Globalization.SetString(this.Id, "Globalization.Table.TableColumnCustom.Text", value); }
		}

		/// <summary>표시 이미지 속성을 참조하거나 설정합니다.</summary>
		/// <seealso cref="Object.CyraVexImage"/>
		[Types.Attribute.SimpleLocalize("Item.Table.TableColumnCustom.Image", "Item.Table.TableColumnCustom.Image.Description")]
		[Types.Attribute.SimpleOrder(2)]
		public Object.CyraVexImage Image
		{
			get { return this.image; }
			set { this.image = value; }
		}

		/// <summary>배경색 속성을 참조하거나 설정합니다.</summary>
		[Types.Attribute.SimpleLocalize("Item.Table.TableColumnCustom.BackColor", "Item.Table.TableColumnCustom.BackColor.Description")]
		[Types.Attribute.SimpleOrder(3)]
		[System.ComponentModel.Editor(typeof(Dashboard.Design.ColorTransparencyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public System.Drawing.Color BackColor
		{
			get { return this.backColor; }
			set { this.backColor = value; }
		}

		/// <summary>최소 값 속성을 참조하거나 설정합니다.</summary>
		/// <seealso cref="Dashboard.Data.DataSpaceValueEx"/>
		[Types.Attribute.SimpleLocalize("Item.Table.TableColumnCustom.Minimum", "Item.Table.TableColumnCustom.Minimum.Description")]
		[Types.Attribute.SimpleOrder(4)]
		public Dashboard.Data.DataSpaceValueEx Minimum
		{
			get { return this.minimum; }
			set { this.minimum = value; }
		}

		/// <summary>최대 값 속성을 참조하거나 설정합니다.</summary>
		/// <seealso cref="Dashboard.Data.DataSpaceValueEx"/>
		[Types.Attribute.SimpleLocalize("Item.Table.TableColumnCustom.Maximum", "Item.Table.TableColumnCustom.Maximum.Description")]
		[Types.Attribute.SimpleOrder(5)]
		public Dashboard.Data.DataSpaceValueEx Maximum
		{
			get { return this.maximum; }
			set { this.maximum = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public new TableItem Item
		{
			get { return (TableItem)base.Item; }
		}

		public TableColumnCustom(TableItem item)
			: base(item)
		{
			this.Id = System.Guid.NewGuid().ToString();
			this.Image = null;
			this.BackColor = System.Drawing.Color.White;
			this.Minimum = new Dashboard.Data.DataSpaceValueEx(0.0);
			this.Maximum = new Dashboard.Data.DataSpaceValueEx(1.0);
		}

		public override void ReadXml(System.Xml.XmlReader reader)
		{
			ReadXml(reader, false);
		}

		public override void ReadXml(System.Xml.XmlReader reader, bool styleOnly)
		{
			// Also accepts the older element name "TableColumnImage", so documents saved under
			// that tag still load.
			Types.Util.XmlUtil.ReadTo(reader, TableColumnCustom.Tag, "TableColumnImage"); // backward compatible

			if (!styleOnly)
			{
				// A missing Id attribute keeps the GUID from the constructor. A style-only load
				// skips this step, so the entry stays tied to its current text.
				this.Id = reader.GetAttribute("Id") ?? this.Id;
			}
			// Applied on both full and style-only loads, with White passed to ToColor as the
			// fallback.
			this.BackColor = Types.Util.XmlUtil.ToColor(reader.GetAttribute("BackColor"), System.Drawing.Color.White);

			if (!styleOnly)
			{
				Types.Util.XmlUtil.ReadTo(reader, "Image");
				// An empty Image element, which WriteXml emits when Image is null, leaves the
				// current image in place rather than clearing it.
				if (!reader.IsEmptyElement)
				{
					this.Image = new Object.CyraVexImage(reader);
				}
			}

			if (!styleOnly)
			{
				Types.Util.XmlUtil.ReadTo(reader, "Minimum");
				// Minimum and Maximum are rebuilt from the reader only when their elements have
				// content. Otherwise the current values stay, which are 0.0 and 1.0 on a new
				// entry.
				if (!reader.IsEmptyElement)
				{
					this.Minimum = new Dashboard.Data.DataSpaceValueEx(reader);
				}

				Types.Util.XmlUtil.ReadTo(reader, "Maximum");
				if (!reader.IsEmptyElement)
				{
					this.Maximum = new Dashboard.Data.DataSpaceValueEx(reader);
				}
			}
		}

		public override void WriteXml(System.Xml.XmlWriter writer)
		{
			WriteXml(writer, false);
		}

		public override void WriteXml(System.Xml.XmlWriter writer, bool styleOnly)
		{
			writer.WriteStartElement(TableColumnCustom.Tag);
			if (!styleOnly)
			{
				// Id is left out of style-only output, which matches ReadXml ignoring it in that
				// mode.
				writer.WriteAttributeString("Id", this.Id);
			}
			writer.WriteAttributeString("BackColor", Types.Util.XmlUtil.ToString(this.BackColor));

			if (!styleOnly)
			{
				writer.WriteStartElement("Image");
				if (this.Image != null)
				{
					this.Image.WriteXml(writer);
				}
				writer.WriteEndElement();
			}

			if (!styleOnly)
			{
				writer.WriteStartElement("Minimum");
				if (this.Minimum != null)
				{
					this.Minimum.WriteXml(writer);
				}
				writer.WriteEndElement();

				writer.WriteStartElement("Maximum");
				if (this.Maximum != null)
				{
					this.Maximum.WriteXml(writer);
				}
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		public override string ToString()
		{
			if (this.Item.Context != null && this.Item.Context.Data != null)
			{
				// Both bounds are resolved against the owner's context data, so the shown range
				// depends on that data and not only on the stored values.
				double min = this.Minimum.GetValue(this.Item.Context.Data);
				double max = this.Maximum.GetValue(this.Item.Context.Data);

				// A NaN bound is shown as an infinity. A minimum that yields NaN and a maximum of
				// 5 print as negative infinity, then 5.
				return string.Format("{0}, {1}", double.IsNaN(min) ? double.NegativeInfinity : min, double.IsNaN(max) ? double.PositiveInfinity : max);
			}

			return string.Empty;
		}
	}
}
