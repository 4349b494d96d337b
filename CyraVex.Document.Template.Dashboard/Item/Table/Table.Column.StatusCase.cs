/*
 * Holds one status case of a table column: the shape, colour and count to display, plus a
 * minimum/maximum range, with XML load and save. A style-only load or save covers Shape, Color and
 * Count and leaves the range alone, so a case's look can be copied without touching its range.
 * ToString shows the range resolved against the owning table's context data.
 */
namespace CyraVex.Document.Template.Dashboard.Item.Table
{
	public class TableColumnStatusCase : Base.DashboardSubItem
	{
		public const string Tag = "TableColumnStatusCase";

		private Enums.Item.StatusShape shape;
		private System.Drawing.Color color;
		/// <summary>
		/// Edited through Int32PlusConverter in the grid. The constructor and a missing attribute
		/// both give 1.
		/// </summary>
		private int count;
		private Dashboard.Data.DataSpaceValueEx minimum;
		private Dashboard.Data.DataSpaceValueEx maximum;

		/// <summary>표시 형태 속성을 참조하거나 설정합니다.</summary>
		/// <seealso cref="Enums.Item.StatusShape"/>
		[Types.Attribute.SimpleLocalize("Item.Table.TableColumnStatusCase.Shape", "Item.Table.TableColumnStatusCase.Shape.Description")]
		[Types.Attribute.SimpleOrder(1)]
		public Enums.Item.StatusShape Shape
		{
			get { return this.shape; }
			set { this.shape = value; }
		}

		/// <summary>표시색 속성을 참조하거나 설정합니다.</summary>
		[Types.Attribute.SimpleLocalize("Item.Table.TableColumnStatusCase.Color", "Item.Table.TableColumnStatusCase.Color.Description")]
		[Types.Attribute.SimpleOrder(2)]
		public System.Drawing.Color Color
		{
			get { return this.color; }
			set { this.color = value; }
		}

		/// <summary>표시 개수 속성을 참조하거나 설정합니다.</summary>
		[Types.Attribute.SimpleLocalize("Item.Table.TableColumnStatusCase.Count", "Item.Table.TableColumnStatusCase.Count.Description")]
		[Types.Attribute.SimpleOrder(3)]
		[System.ComponentModel.TypeConverter(typeof(Dashboard.Design.Int32PlusConverter))]
		public int Count
		{
			get { return this.count; }
			set { this.count = value; }
		}

		/// <summary>최소 값 속성을 참조하거나 설정합니다.</summary>
		/// <seealso cref="Dashboard.Data.DataSpaceValueEx"/>
		[Types.Attribute.SimpleLocalize("Item.Table.TableColumnStatusCase.Minimum", "Item.Table.TableColumnStatusCase.Minimum.Description")]
		[Types.Attribute.SimpleOrder(4)]
		public Dashboard.Data.DataSpaceValueEx Minimum
		{
			get { return this.minimum; }
			set { this.minimum = value; }
		}

		/// <summary>최대 값 속성을 참조하거나 설정합니다.</summary>
		/// <seealso cref="Dashboard.Data.DataSpaceValueEx"/>
		[Types.Attribute.SimpleLocalize("Item.Table.TableColumnStatusCase.Maximum", "Item.Table.TableColumnStatusCase.Maximum.Description")]
		[Types.Attribute.SimpleOrder(5)]
		public Dashboard.Data.DataSpaceValueEx Maximum
		{
			get { return this.maximum; }
			set { this.maximum = value; }
		}

		/// <summary>해당 속성을 소유한 TableItem 정보를 참조합니다.</summary>
		/// <seealso cref="TableItem"/>
		[System.ComponentModel.Browsable(false)]
		public new TableItem Item
		{
			get { return (TableItem)base.Item; }
		}

		public TableColumnStatusCase(TableItem item)
			: base(item)
		{
			this.Shape = Enums.Item.StatusShape.Circle;
			// The same colour is the fallback in ReadXml, so a case saved without a Color
			// attribute loads with the same colour as a new one.
			this.Color = System.Drawing.Color.FromArgb(0, 150, 136);
			this.Count = 1;
			this.Minimum = new Dashboard.Data.DataSpaceValueEx(0.0);
			this.Maximum = new Dashboard.Data.DataSpaceValueEx(1.0);
		}

		public override void ReadXml(System.Xml.XmlReader reader)
		{
			ReadXml(reader, false);
		}

		public override void ReadXml(System.Xml.XmlReader reader, bool styleOnly)
		{
			// Also accepts the older tag "TableColumnGraphic", so documents saved under it still
			// load.
			Types.Util.XmlUtil.ReadTo(reader, TableColumnStatusCase.Tag, "TableColumnGraphic"); // backward compatible

			// Shape is stored as its integer enum value. A missing attribute reads as 0, while the
			// constructor sets Circle.
			this.Shape = (Enums.Item.StatusShape)Types.Util.XmlUtil.ToInt32(reader.GetAttribute("Shape"), 0);
			this.Color = Types.Util.XmlUtil.ToColor(reader.GetAttribute("Color"), System.Drawing.Color.FromArgb(0, 150, 136));
			this.Count = Types.Util.XmlUtil.ToInt32(reader.GetAttribute("Count"), 1);

			// Unlike Shape, Color and Count, the range is read only on a full load. An empty
			// Minimum or Maximum element keeps the current bound, which is 0.0 or 1.0 on a new
			// case.
			if (!styleOnly)
			{
				Types.Util.XmlUtil.ReadTo(reader, "Minimum");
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
			writer.WriteStartElement(TableColumnStatusCase.Tag);
			// Shape, Color and Count are written whatever styleOnly is, matching ReadXml, which
			// reads them in both modes.
			writer.WriteAttributeString("Shape", Types.Util.XmlUtil.ToString((int)this.Shape));
			writer.WriteAttributeString("Color", Types.Util.XmlUtil.ToString(this.Color));
			writer.WriteAttributeString("Count", Types.Util.XmlUtil.ToString(this.Count));

			if (!styleOnly)
			{
				writer.WriteStartElement("Minimum");
				// A null bound is written as an empty element, which ReadXml skips, so the loaded
				// object keeps its own bound instead of null.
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
			// Returns an empty string until the owning table has context data, since the bounds
			// are resolved against it.
			if (this.Item.Context != null && this.Item.Context.Data != null)
			{
				double min = this.Minimum.GetValue(this.Item.Context.Data);
				double max = this.Maximum.GetValue(this.Item.Context.Data);

				// A NaN bound prints as an infinity. A minimum of 2 with a NaN maximum shows as 2
				// followed by positive infinity.
				return string.Format("{0}, {1}", double.IsNaN(min) ? double.NegativeInfinity : min, double.IsNaN(max) ? double.PositiveInfinity : max);
			}

			return string.Empty;
		}
	}
}
