/*
 * Holds one group column of a table: name, level, size, background colour, font, alignment and an
 * optional list of formats, with XML load and save. Name lives in the owning TableItem's
 * Globalization store under a per-instance Id. A style-only load keeps the Id and restyles the
 * existing TableGroupColumnFormat objects by position instead of creating new ones, so styles can
 * be copied onto a column without replacing its identity or formats. Property-grid hooks show
 * Width only when the table is not pivoted and Height only when it is, and lock Formats while the
 * table's value has no formats.
 */
namespace CyraVex.Document.Template.Dashboard.Item.Table
{
	public class TableGroupColumn : Base.DashboardSubItem
	{
		public const string Tag = "TableGroupColumn";

		/// <summary>
		/// Key for Name in Item.Globalization. It is a new GUID until ReadXml loads the saved one.
		/// </summary>
		private string Id;

		private int level;
		private int width;
		private int height;

		private System.Drawing.Color backColor;
		private UI.FontInfo font;
		private TableAlignment alignment;

		/// <summary>
		/// The array may be null and may contain null entries. Positions matter, since style-only
		/// loads match formats to XML entries by index.
		/// </summary>
		private TableGroupColumnFormat[] formats;

		/// <summary>이름 속성을 참조하거나 설정합니다.</summary>
		[Types.Attribute.SimpleLocalize("Item.Table.TableGroupColumn.Name", "Item.Table.TableGroupColumn.Name.Description", "Property.Category.Detail.TableGroupColumn")]
		[Types.Attribute.SimpleOrder(1)]
		public string Name
		{
			get { return this.Item.Globalization.GetString(this.Id, "Globalization.Table.GroupColumn.Name"); }
			set { this.Item.Globalization.SetString(this.Id, "Globalization.Table.GroupColumn.Name", value); }
		}

		/// <summary>행(또는 열) 레벨 속성을 참조하거나 설정합니다.</summary>
		[Types.Attribute.SimpleLocalize("Item.Table.TableGroupColumn.Level", "Item.Table.TableGroupColumn.Level.Description", "Property.Category.Detail.TableGroupColumn")]
		[Types.Attribute.SimpleOrder(2)]
		[System.ComponentModel.TypeConverter(typeof(Design.TableGroupColumnLevelConverter))]
		public int Level
		{
			get { return this.level; }
			set { this.level = value; }
		}

		/// <summary>너비 속성을 참조하거나 설정합니다.</summary>
		[Types.Attribute.SimpleLocalize("Item.Table.TableGroupColumn.Width", "Item.Table.TableGroupColumn.Width.Description", "Property.Category.Detail.TableGroupColumn")]
		[Types.Attribute.SimpleOrder(3)]
		[System.ComponentModel.TypeConverter(typeof(Dashboard.Design.LengthConverter))] // 실측으로 입력하기 위함.
		[Types.Attribute.SimpleMethod("Width_Method")]
		public int Width
		{
			get { return this.width; }
			set { this.width = value; }
		}
		/// <summary>
		/// Width is editable in the grid only when the table is not pivoted. Height_Method below
		/// does the reverse, so only one of the two is shown at a time.
		/// </summary>
		private void Width_Method(Types.Attribute.SimpleAttributes sa)
		{
			sa.IsBrowsable = !this.Item.Pivot;
		}

		/// <summary>높이 속성을 참조하거나 설정합니다.</summary>
		[Types.Attribute.SimpleLocalize("Item.Table.TableGroupColumn.Height", "Item.Table.TableGroupColumn.Height.Description", "Property.Category.Detail.TableGroupColumn")]
		[Types.Attribute.SimpleOrder(4)]
		[System.ComponentModel.TypeConverter(typeof(Dashboard.Design.LengthConverter))]
		[Types.Attribute.SimpleMethod("Height_Method")]
		public int Height
		{
			get { return this.height; }
			set { this.height = value; }
		}
		private void Height_Method(Types.Attribute.SimpleAttributes sa)
		{
			sa.IsBrowsable = this.Item.Pivot;
		}

		/// <summary>배경색 속성을 참조하거나 설정합니다.</summary>
		[Types.Attribute.SimpleLocalize("Item.Table.TableGroupColumn.BackColor", "Item.Table.TableGroupColumn.BackColor.Description", "Property.Category.Detail.TableGroupColumn")]
		[Types.Attribute.SimpleOrder(5)]
		[System.ComponentModel.Editor(typeof(Dashboard.Design.ColorTransparencyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public System.Drawing.Color BackColor
		{
			get { return this.backColor; }
			set { this.backColor = value; }
		}

		/// <summary>표시 글꼴 속성을 참조하거나 설정합니다.</summary>
		/// <seealso cref="UI.FontInfo"/>
		[Types.Attribute.SimpleLocalize("Item.Table.TableGroupColumn.Font", "Item.Table.TableGroupColumn.Font.Description", "Property.Category.Detail.TableGroupColumn")]
		[Types.Attribute.SimpleOrder(6)]
		public UI.FontInfo Font
		{
			get { return this.font; }
			set { this.font = value; }
		}

		/// <summary>표시 정렬 속성을 참조하거나 설정합니다.</summary>
		/// <seealso cref="TableAlignment"/>
		[Types.Attribute.SimpleLocalize("Item.Table.TableGroupColumn.Alignment", "Item.Table.TableGroupColumn.Alignment.Description", "Property.Category.Detail.TableGroupColumn")]
		[Types.Attribute.SimpleOrder(7)]
		public TableAlignment Alignment
		{
			get { return this.alignment; }
			set { this.alignment = value; }
		}

		/// <summary>서식 목록 속성을 참조하거나 설정합니다.</summary>
		/// <seealso cref="TableGroupColumnFormat"/>
		[Types.Attribute.SimpleLocalize("Item.Table.TableGroupColumn.Formats", "Item.Table.TableGroupColumn.Formats.Description", "Property.Category.Detail.TableGroupColumn")]
		[Types.Attribute.SimpleOrder(8)]
		[Types.Attribute.Grid.SimpleArrayModify(true)]
		[Types.Attribute.SimpleMethod("Formats_Method")]
		[System.ComponentModel.TypeConverter(typeof(Design.TableGroupColumnFormatArrayConverter))]
		[System.ComponentModel.Editor(typeof(Dashboard.Design.EmptyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public TableGroupColumnFormat[] Formats
		{
			get { return this.formats; }
			set { this.formats = value; }
		}
		private void Formats_Method(Types.Attribute.SimpleAttributes sa)
		{
			// This checks the owner table's Value, not this column, so the list locks when the
			// table's value has no Formats even if this column holds some.
			sa.IsReadOnly = (this.Item.Value == null || this.Item.Value.Formats == null);
		}

		[System.ComponentModel.Browsable(false)]
		public new TableItem Item
		{
			get { return (TableItem)base.Item; }
		}

		public TableGroupColumn(TableItem item)
			: base(item)
		{
			this.Id = System.Guid.NewGuid().ToString();
			this.Level = 1;
			this.Width = 125;
			this.Height = 25;
			this.BackColor = System.Drawing.Color.White;
			this.Font = new UI.FontInfo();
			this.Formats = null;
			// The alignment comes from the item's factory, then gets this column's defaults: left,
			// middle and wrapped.
			this.Alignment = (TableAlignment)item.Factory.GetSubItem("TableAlignment", item);
			{
				this.Alignment.HorizontalAlign = Enums.Web.HorizontalAlign.Left;
				this.Alignment.VerticalAlign = Enums.Web.VerticalAlign.Middle;
				this.Alignment.Wrap = true;
			}
		}

		public override void ReadXml(System.Xml.XmlReader reader)
		{
			ReadXml(reader, false);
		}

		public override void ReadXml(System.Xml.XmlReader reader, bool styleOnly)
		{
			Types.Util.XmlUtil.ReadTo(reader, TableGroupColumn.Tag);
			if (!styleOnly)
			{
				// A style-only load keeps the current Id, so Name still resolves to this column's
				// text.
				this.Id = reader.GetAttribute("Id") ?? this.Id;
			}
			// Level, Width, Height and BackColor are read on style-only loads too. Missing
			// attributes give 1, 125 and 25, matching the constructor. BackColor's fallback is
			// Color.Empty, not the constructor's White.
			this.Level = Types.Util.XmlUtil.ToInt32(reader.GetAttribute("Level"), 1);
			this.Width = Types.Util.XmlUtil.ToInt32(reader.GetAttribute("Width"), 125);
			this.Height = Types.Util.XmlUtil.ToInt32(reader.GetAttribute("Height"), 25);
			this.BackColor = Types.Util.XmlUtil.ToColor(reader.GetAttribute("BackColor"), System.Drawing.Color.Empty);

			Types.Util.XmlUtil.ReadTo(reader, "Font");
			// An empty Font element keeps the current font. WriteXml emits one when Font is null.
			if (!reader.IsEmptyElement)
			{
				this.Font = new UI.FontInfo(reader);
			}

			Types.Util.XmlUtil.ReadTo(reader, "Alignment");
			if (!reader.IsEmptyElement)
			{
				// A new alignment object is created before reading, so the previous one is
				// replaced, not updated in place. An empty element keeps the previous one.
				this.Alignment = (TableAlignment)this.Item.Factory.GetSubItem("TableAlignment", this.Item);
				this.Alignment.ReadXml(reader);
			}

			Types.Util.XmlUtil.ReadTo(reader, "Formats");
			// The Name check stops the loop from running when the reader did not land on a
			// "Formats" element. That case, like an empty element, sets Formats to null on a full
			// load and keeps them on a style-only load.
			if (reader.Name == "Formats" && !reader.IsEmptyElement)
			{
				System.Collections.Generic.List<TableGroupColumnFormat> fs = new System.Collections.Generic.List<TableGroupColumnFormat>();
				// Each Format element adds at most one entry to fs. Within the current list's
				// length it adds exactly one, so fs.Count serves as the index for picking the
				// matching existing format.
				while (Types.Util.XmlUtil.Read(reader))
				{
					if (reader.Name == "Format" && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						if (!reader.IsEmptyElement)
						{
							TableGroupColumnFormat f = null;
							if (!styleOnly)
							{
								// A full load creates a fresh format for each entry, so the
								// previous format objects are discarded.
								f = (TableGroupColumnFormat)this.Item.Factory.GetSubItem("TableGroupColumnFormat", this.Item);
							}
							else
							{
								// In a style-only load, a position with no existing format stays
								// empty, so later entries keep their positions. Entries past the
								// current list are dropped.
								if (this.Formats != null && fs.Count < this.Formats.Length)
								{
									f = this.Formats[fs.Count];
									if (f == null)
									{
										fs.Add(null);
									}
								}
							}

							if (f != null)
							{
								// In a style-only load this reads into the existing format object
								// and passes the styleOnly flag on to it.
								f.ReadXml(reader, styleOnly);
								fs.Add(f);
							}
						}
						else
						{
							// An empty "Format" element keeps its slot as a null entry, so
							// positions stay aligned with the saved list. A style-only load keeps
							// the existing format there, as the entry holds no style.
							if (!styleOnly)
							{
								fs.Add(null);
							}
							else if (this.Formats != null && fs.Count < this.Formats.Length)
							{
								fs.Add(this.Formats[fs.Count]);
							}
						}
					}
					else if (reader.Name == "Formats" && reader.NodeType == System.Xml.XmlNodeType.EndElement)
					{
						break;
					}
				}
				// Example: the current formats are [A, B, C], and a style-only XML holds an empty
				// Format followed by a filled one. A is kept, B is restyled, and C is appended,
				// giving [A, B, C]. A full load of the same XML gives [null, new format].
				if (styleOnly && this.Formats != null)
				{
					// Formats not present in the XML keep their current settings.
					for (int i = fs.Count; i < this.Formats.Length; i++)
					{
						fs.Add(this.Formats[i]);
					}
				}
				// Replaces the whole array, so a full load's length follows the XML, not the
				// previous array.
				this.Formats = fs.ToArray();
			}
			else if (!styleOnly)
			{
				this.Formats = null;
			}
		}

		public override void WriteXml(System.Xml.XmlWriter writer)
		{
			WriteXml(writer, false);
		}

		public override void WriteXml(System.Xml.XmlWriter writer, bool styleOnly)
		{
			writer.WriteStartElement(TableGroupColumn.Tag);
			if (!styleOnly)
			{
				// Id is omitted in style-only output, and ReadXml then keeps the target's Id.
				writer.WriteAttributeString("Id", this.Id);
			}
			writer.WriteAttributeString("Level", Types.Util.XmlUtil.ToString(this.Level));
			writer.WriteAttributeString("Width", Types.Util.XmlUtil.ToString(this.Width));
			writer.WriteAttributeString("Height", Types.Util.XmlUtil.ToString(this.Height));
			writer.WriteAttributeString("BackColor", Types.Util.XmlUtil.ToString(this.BackColor));

			writer.WriteStartElement("Font");
			{
				if (this.Font != null)
				{
					this.Font.WriteXml(writer);
				}
			}
			writer.WriteEndElement();

			writer.WriteStartElement("Alignment");
			{
				if (this.Alignment != null)
				{
					this.Alignment.WriteXml(writer);
				}
			}
			writer.WriteEndElement();

			writer.WriteStartElement("Formats");
			{
				if (this.Formats != null)
				{
					foreach (TableGroupColumnFormat f in this.Formats)
					{
						// A null format is written as an empty Format element. A full load turns
						// that back into a null entry, so positions stay intact.
						writer.WriteStartElement("Format");
						if (f != null)
						{
							f.WriteXml(writer, styleOnly);
						}
						writer.WriteEndElement();
					}
				}
			}
			writer.WriteEndElement();

			writer.WriteEndElement();
		}

		public override string ToString()
		{
			// Shows the localized name looked up from Globalization by Id.
			return this.Name;
		}
	}
}
