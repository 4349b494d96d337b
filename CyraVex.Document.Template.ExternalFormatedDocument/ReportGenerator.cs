/*
 * Turns an RDL template and an ExternalFormatedDocument into a wrapped report definition. Generate
 * decodes the template and keeps only its Report element. It reads row heights and raw Style
 * blocks from the template's first Table, or from its Matrix if no usable Table is found, into the
 * template style fields. It then writes one Table or Matrix per visible measure space in place of
 * the template's own, replaces the template DataSets with generated ones, and copies the rest of
 * the template text as it is. Each generator first sets the shared per-space fields (styles,
 * summaryType, isComplexLine), which the output helpers below then read. The template is scanned
 * by ordinal substring search over Range offsets, not parsed as XML.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using CyraVex.DataEngine;
using CyraVex.Rdl.Engine;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Document.Template.ExternalFormatedDocument
{
	/// <summary>
	/// Its instance state is filled in two phases: template styles while scanning the template,
	/// then per-space copies before each table or matrix is written; the internal surface is
	/// Generate and ForceExpandedToggle.
	/// </summary>
	internal class ReportGenerator
	{
		#region Constants
		/// <summary>
		/// Suffixes tie a search to a whole tag name: "&lt;Table Name=" does not match
		/// "&lt;TableGroups&gt;", and "Details" with "&gt;" matches "&lt;Details&gt;" only when the
		/// tag has no attributes.
		/// </summary>
		const string SUFFIX_NAME = " Name=";
		const string SUFFIX_EMPTY = ">";

		/// <summary>
		/// Style child elements whose values are replaced per field; the offsets used with them
		/// elsewhere are the opening tag lengths, for example "&lt;Color&gt;" is 7 characters and
		/// "&lt;TextDecoration&gt;" is 16.
		/// </summary>
		const string RDL_OVER_FORMAT = "Format";
		const string RDL_OVER_COLOR = "Color";
		const string RDL_OVER_TEXTALIGN = "TextAlign";
		const string RDL_OVER_FONTWEIGHT = "FontWeight";
		const string RDL_OVER_FONTSTYLE = "FontStyle";
		const string RDL_OVER_FONTDECORATION = "TextDecoration";
		/// <summary>
		/// Written raw into every generated Textbox; which one is chosen is decided in
		/// OutputTextBoxes.
		/// </summary>
		const string ELEMENT_CAN_GROW_ENABLE = "<CanGrow>true</CanGrow>";
		const string ELEMENT_CAN_GROW_DISABLE = "<CanGrow>false</CanGrow>";
		#endregion

		#region Template styles
		/// <summary>
		/// Control holds the table Header/Footer (or the matrix dynamic/static column styles),
		/// detail holds only a Header, and templateStyles gets one entry per template group in
		/// order found, named by index such as "0GR", "1GR".
		/// </summary>
		private SectionFormat templateControlStyle = new SectionFormat("Control");
		private SectionFormat templateDetailStyle = new SectionFormat("Detail");
		private List<SectionFormat> templateStyles = new List<SectionFormat>();
		#endregion

		#region Additional settings
		/// <summary>
		/// When true, every toggle image starts in the expanded state whatever the field's Toggle
		/// value is.
		/// </summary>
		internal bool ForceExpandedToggle;
		#endregion

		#region Template settings
		/// <summary>
		/// Set from the template: 1 for a table, 2 when the table name starts with 'M', 4 for a
		/// matrix; ClearBorders is true when the table name's second character is 'X' and makes
		/// empty cells drop their style.
		/// </summary>
		private int VisualFormTemplate = 0;
		private bool ClearBorders = false;

		/// <summary>
		/// After Generate narrows it, this holds only the Report element, and every Range offset in
		/// this class refers to that string; defaultCanGrow is used for value cells whose field has
		/// no Grow setting.
		/// </summary>
		private	string rdlTemplate;
		private string defaultCanGrow;
		#endregion

		#region Current settings
		/// <summary>
		/// Taken per space from CellOrganizer.HasComplexCells; when true every cell is written with
		/// CanGrow false.
		/// </summary>
		private bool isComplexLine;

		/// <summary>
		/// Per-space copies of the template styles with the space's "M{Id}" prefix in their section
		/// names, rebuilt by PrepareGroupStyles before each space is output.
		/// </summary>
		private SectionFormat controlStyle;
		private SectionFormat detailStyle;
		private List<SectionFormat> groupStyles;

		/// <summary>
		/// 0 writes no summary; in tables 2 gives Aggregation and other non-zero values give
		/// Summary rows; in matrices 1 gives Summary cells and anything else gives
		/// ForceAggregation.
		/// </summary>
		private int summaryType;

		/// <summary>
		/// Number of tables and matrices already written: the first gets Top 0 and no page break,
		/// and each later one gets a page break and Top of 32 times its position.
		/// </summary>
		private int sequenceElement;
		#endregion
		#region Common methods

		/// <summary>
		/// Returns the template's first named Table range, or an empty range when there is no Table
		/// or it has no Details, in which case Generate falls back to the matrix settings.
		/// </summary>
		private Range PrepareTableSettings()
		{
			Range tableRange = GetRange(rdlTemplate, "Table", SUFFIX_NAME, new Range(0, rdlTemplate.Length));
			if (tableRange.IsEmpty)
				return tableRange;

			VisualFormTemplate = 1;
			// "<Table " is 7 characters and "Name=\"" 6 more, so start+13 is the first character
			// of the name; a name such as "MX1" gives form 2 with ClearBorders true.
			if (rdlTemplate.Substring(tableRange.start + 7, 6) == "Name=\"")
			{
				string tableName = rdlTemplate.Substring(tableRange.start + 13, 3);
				if (tableName[0] == 'M')
					VisualFormTemplate = 2;
				ClearBorders = tableName[1] == 'X';
			}

			// Only the Details row's styles are kept as the detail style; its position also bounds
			// where the table header and footer are searched.
			Range detailSection = GetRange(rdlTemplate, "Details", SUFFIX_EMPTY, tableRange);
			if (detailSection.IsEmpty)
				return detailSection;
			CollectStyles(detailSection, templateDetailStyle.Header);

			Range groupsSection = GetRange(rdlTemplate, "TableGroups", SUFFIX_EMPTY, tableRange);
			if (!groupsSection.IsEmpty)
			{
				CollectGroupStyles(groupsSection, templateStyles, "TableGroup", "Header", "Footer");
			}

			// The control Header is searched only between the table start and whichever of
			// TableGroups or Details comes first, so a group's own Header is not taken; the start
			// > 0 test skips a missing TableGroups, whose start is -1.
			Range tableSubrange = new Range(tableRange.start,
				groupsSection.start > 0 && groupsSection.start < detailSection.start ? groupsSection.start : detailSection.start);
			Range controlSection = GetRange(rdlTemplate, "Header", SUFFIX_EMPTY, tableSubrange);
			if (!controlSection.IsEmpty)
				CollectStyles(controlSection, templateControlStyle.Header);

			// The control Footer is searched only after whichever of TableGroups and Details ends
			// later, which keeps group Footers out of it.
			tableSubrange = new Range(
				groupsSection.stop > detailSection.stop ? groupsSection.stop : detailSection.stop,
				tableRange.stop);
			controlSection = GetRange(rdlTemplate, "Footer", SUFFIX_EMPTY, tableSubrange);
			if (!controlSection.IsEmpty)
				CollectStyles(controlSection, templateControlStyle.Footer);

			return tableRange;
		}

		/// <summary>
		/// Reads a Matrix the same way: MatrixRows fills the detail style, each RowGrouping gives
		/// group styles from DynamicRows and StaticRows, and DynamicColumns and StaticColumns under
		/// ColumnGroupings give the control header and footer.
		/// </summary>
		private Range PrepareMatrixSettings()
		{
			Range tableRange = GetRange(rdlTemplate, "Matrix", SUFFIX_NAME, new Range(0, rdlTemplate.Length));
			if (tableRange.IsEmpty)
				return tableRange;

			VisualFormTemplate = 4;
			ClearBorders = false;

			Range detailsRange = GetRange(rdlTemplate, "MatrixRows", SUFFIX_EMPTY, tableRange);
			if (detailsRange.IsEmpty)
				return detailsRange;
			CollectStyles(detailsRange, templateDetailStyle.Header);

			Range groupingsRange = GetRange(rdlTemplate, "RowGroupings", SUFFIX_EMPTY, tableRange);
			if (!groupingsRange.IsEmpty)
			{
				CollectGroupStyles(groupingsRange, templateStyles, "RowGrouping", "DynamicRows", "StaticRows");
			}

			Range columnsRange = GetRange(rdlTemplate, "ColumnGroupings", SUFFIX_EMPTY, tableRange);

			Range controlRange = GetRange(rdlTemplate, "DynamicColumns", SUFFIX_EMPTY, columnsRange);
			if (!controlRange.IsEmpty)
				CollectStyles(controlRange, templateControlStyle.Header);

			controlRange = GetRange(rdlTemplate, "StaticColumns", SUFFIX_EMPTY, columnsRange);
			if (!controlRange.IsEmpty)
				CollectStyles(controlRange, templateControlStyle.Footer);

			return tableRange;
		}

		/// <summary>
		/// Builds this space's styles from the template: the first min(template groups,
		/// groupingCount) group styles are copied, the detail style stands in when the template has
		/// none, and missing levels are filled by inserting "X"-prefixed copies at the front.
		/// Example with one template group A and groupingCount 3: diffCount is -2, the list becomes
		/// [A, XA], then the inserts give [XXA, A, XA] and [XA, XXA, A, XA], four entries. With
		/// three template groups and groupingCount 2 only the first two are kept.
		/// </summary>
		private void PrepareGroupStyles(int groupingCount, string prefixName)
		{
			detailStyle = new SectionFormat(templateDetailStyle, prefixName);
			controlStyle = new SectionFormat(templateControlStyle, prefixName);
			groupStyles = new List<SectionFormat>();
			int diffCount = templateStyles.Count - groupingCount;
			for (int i = 0; i < templateStyles.Count - (diffCount > 0 ? diffCount : 0); i++)
				groupStyles.Add(new SectionFormat(templateStyles[i], prefixName));
			if (groupStyles.Count == 0)
				groupStyles.Add(new SectionFormat(detailStyle, prefixName));
			if (diffCount < 0)
			{
				if (groupStyles.Count == 1)
					groupStyles.Add(new SectionFormat(groupStyles[0], "X"));
				for (int i = 0, j = -1, k = groupStyles.Count * 2 - 1; i > diffCount; i--)
				{
					if ((j += 2) >= k)
						j = 1;
					groupStyles.Insert(0, new SectionFormat(groupStyles[j], "X"));
				}
			}
		}

		/// <summary>
		/// The opening tag must start before range.stop; stop is the index of "&lt;/token&gt;",
		/// looked for from the opening tag up to range.stop. Both offsets point at a '&lt;', and a
		/// missing close gives stop -1, which makes the range empty. An empty token returns the
		/// range unchanged.
		/// </summary>
		private Range GetRange(string text, string token, string suffix, Range range)
		{
			if (String.IsNullOrEmpty(token))
				return range;
			int start = text.IndexOf("<" + token + suffix, range.start, StringComparison.Ordinal);
			if (start >= 0 && start < range.stop)
				return new Range(start, text.IndexOf("</" + token + ">", start, range.stop - start, StringComparison.Ordinal));
			else
				return new Range(-1, -1);
		}

		/// <summary>
		/// Searches backwards from range.stop for the last opening tag in the range, then forwards
		/// from it for the closing tag, still bounded by range.stop.
		/// </summary>
		private Range GetLastRange(string token, string suffix, Range range)
		{
			int start = rdlTemplate.LastIndexOf("<" + token + suffix, range.stop, range.stop - range.start, StringComparison.Ordinal);
			if (start >= 0)
				return new Range(start, rdlTemplate.IndexOf("</" + token + ">", start, range.stop - start, StringComparison.Ordinal));
			else
				return new Range(-1, -1);
		}

		/// <summary>
		/// Returns the whole element including both tags: stop points at the closing "&lt;/", so
		/// token.Length + 3 adds "&lt;/", the name and "&gt;"; for
		/// "&lt;Height&gt;0.25in&lt;/Height&gt;" the full text comes back. Returns null when the
		/// element is missing.
		/// </summary>
		private string GetLastValue(string token, Range range)
		{
			Range elementRange = GetLastRange(token, SUFFIX_EMPTY, range);
			if (elementRange.IsEmpty)
				return null;
			return rdlTemplate.Substring(elementRange.start, elementRange.stop - elementRange.start + token.Length + 3);
		}

		/// <summary>
		/// Fills a RowFormat from one template section: height from the last Height element,
		/// RepeatOnNewPage kept as raw element text (null when absent), and each Style element's
		/// inner text in document order. Substring(8) drops "&lt;Height&gt;" before the size
		/// conversion. Each Style body starts after "&lt;Style&gt;" (7 characters), and any Format
		/// child is cut out through its "&lt;/Format&gt;" (9 characters) because OverwriteFormat
		/// writes the field's own format. Range is a struct, so moving range.start to step past
		/// each style does not change the caller's range.
		/// </summary>
		private void CollectStyles(Range range, RowFormat list)
		{
			string heightStr = GetLastValue("Height", range);
			if (!String.IsNullOrEmpty(heightStr))
				list.Height = SizeConverter.Convert(heightStr.Substring(8));
			list.RepeatOnNewPage = GetLastValue("RepeatOnNewPage", range);
			while (true)
			{
				Range styleRange = GetRange(rdlTemplate, "Style", SUFFIX_EMPTY, range);
				if (styleRange.IsEmpty)
					break;
				string styleStr = rdlTemplate.Substring(styleRange.start + 7, styleRange.stop - styleRange.start - 7);
				Range formatRange = GetRange(styleStr, RDL_OVER_FORMAT, SUFFIX_EMPTY, new Range(0, styleStr.Length));
				if (!formatRange.IsEmpty)
					styleStr = styleStr.Remove(formatRange.start, formatRange.stop - formatRange.start + 9);
				list.Style.Add(styleStr);
				range.start = styleRange.stop;
			}
		}

		/// <summary>
		/// Adds one SectionFormat per group element in order, numbered from the list's current
		/// count, so with two styles already present the next is "2GR"; missing header or footer
		/// sections stay undefined.
		/// </summary>
		private void CollectGroupStyles(Range range, List<SectionFormat> list, string groupName, string headerName, string footerName)
		{
			while (true)
			{
				Range groupRange = GetRange(rdlTemplate, groupName, SUFFIX_EMPTY, range);
				if (groupRange.IsEmpty)
					break;
				SectionFormat formats = new SectionFormat(list.Count.ToString(CultureInfo.CurrentCulture) + "GR");
				Range headerRange = GetRange(rdlTemplate, headerName, SUFFIX_EMPTY, groupRange);
				if (!headerRange.IsEmpty)
					CollectStyles(headerRange, formats.Header);
				Range footerRange = GetRange(rdlTemplate, footerName, SUFFIX_EMPTY, groupRange);
				if (!footerRange.IsEmpty)
					CollectStyles(footerRange, formats.Footer);
				list.Add(formats);
				range.start = groupRange.stop;
			}
		}
		#endregion
		#region Visual Generation for Content
		/// <summary>
		/// One DataSet per space named "M{Id}", with one field per column named "C{Id}" mapped to a
		/// data field of the same name; these names match DataSetName in the generators and
		/// "=Fields!C{Id}.Value" in OutputGrouping. Spaces that Generate skips as hidden still get
		/// a DataSet.
		/// </summary>
		private void OutputDataSets(XmlTextWriter xml, ExternalFormatedDocument doc)
		{
			xml.WriteStartElement("DataSets");
			foreach (ExternalMeasureSpace space in doc.Spaces)
			{
				xml.WriteStartElement("DataSet");
				xml.WriteAttributeString("Name", "M" + space.Id.ToString(CultureInfo.CurrentCulture));
				xml.WriteStartElement("Fields");
					foreach (ExternalField field in space.Fields.ToList())
					{
						xml.WriteStartElement("Field");
						xml.WriteAttributeString("Name", "C" + field.Id.ToString(CultureInfo.CurrentCulture));
						xml.WriteStartElement("DataField");
						xml.WriteValue("C" + field.Id.ToString(CultureInfo.CurrentCulture));
						xml.WriteFullEndElement();
						xml.WriteFullEndElement();
					}
				xml.WriteFullEndElement();
				xml.WriteFullEndElement();
			}
			xml.WriteFullEndElement();
		}

		#region Control Cell Generation
		/// <summary>
		/// Swaps the text between "&lt;Color&gt;" (7 characters) and "&lt;/Color&gt;"; "0" becomes
		/// "Black" and other values go in as given. A style with no Color element is returned
		/// unchanged.
		/// </summary>
		private string OverwriteColor(string colorStr, string style)
		{
			Range oldColor = GetRange(style, RDL_OVER_COLOR, SUFFIX_EMPTY, new Range(0, style.Length));
			if (colorStr == "0")
				colorStr = "Black";
			if (!oldColor.IsEmpty)
				style = style.Substring(0, oldColor.start + 7) + colorStr + style.Substring(oldColor.stop);
			return style;
		}

		/// <summary>
		/// "1" gives Center, "2" Right and any other value Left; 11 is the length of
		/// "&lt;TextAlign&gt;", and nothing changes when the style has no TextAlign.
		/// </summary>
		private string OverwriteAlign(string alignStr, string style)
		{
			Range oldAlign = GetRange(style, RDL_OVER_TEXTALIGN, SUFFIX_EMPTY, new Range(0, style.Length));
			if (!oldAlign.IsEmpty)
			{
				string newAlign = alignStr == "1" ? "Center" :
					(alignStr == "2" ? "Right" : "Left");
				style = style.Substring(0, oldAlign.start + 11) + newAlign + style.Substring(oldAlign.stop);
			}
			return style;
		}

		/// <summary>
		/// Case-sensitive letter flags, so "BU" sets Bold and Underline; each letter only replaces
		/// an element that the template style already has, using the opening tag lengths 12, 11 and
		/// 16.
		/// </summary>
		private string OverwriteStyle(string styleStr, string style)
		{
			if (styleStr.Contains("B"))
			{
				Range oldStyle = GetRange(style, RDL_OVER_FONTWEIGHT, SUFFIX_EMPTY, new Range(0, style.Length));
				if (!oldStyle.IsEmpty)
					style = style.Substring(0, oldStyle.start + 12) + "Bold" + style.Substring(oldStyle.stop);
			}
			if (styleStr.Contains("I"))
			{
				Range oldStyle = GetRange(style, RDL_OVER_FONTSTYLE, SUFFIX_EMPTY, new Range(0, style.Length));
				if (!oldStyle.IsEmpty)
					style = style.Substring(0, oldStyle.start + 11) + "Italic" + style.Substring(oldStyle.stop);
			}
			if (styleStr.Contains("U"))
			{
				Range oldStyle = GetRange(style, RDL_OVER_FONTDECORATION, SUFFIX_EMPTY, new Range(0, style.Length));
				if (!oldStyle.IsEmpty)
					style = style.Substring(0, oldStyle.start + 16) + "Underline" + style.Substring(oldStyle.stop);
			}
			return style;
		}

		/// <summary>
		/// Count and CountDistinct aggregations always get "#,#0" in place of the field's format;
		/// with no format nothing is written. The Format goes inside the open Style element before
		/// the raw template style, whose own Format was removed in CollectStyles.
		/// </summary>
		private void OverwriteFormat(XmlTextWriter xml, ExternalField field, ExternalField.PresentationTypeEnum expression)
		{
			string format = expression == ExternalField.PresentationTypeEnum.Aggregation &&
				(field.Aggregation == "Count" || field.Aggregation == "CountDistinct") ?
				"#,#0" :
				field.Format;
			if (!String.IsNullOrEmpty(format))
			{
				xml.WriteStartElement(RDL_OVER_FORMAT);
				xml.WriteValue(format);
				xml.WriteFullEndElement();
			}
		}

		/// <summary>
		/// Печать единичной ячейки в таблице
		/// </summary>
		/// <param name="xml">поток записи</param>
		/// <param name="fieldPrefix">префикс наименований полей OLAP анализа</param>
		/// <param name="field">информация об одной колонке</param>
		/// <param name="expression">описание правил формирования текста</param>
		/// <param name="style">стиль шаблона</param>
		/// <param name="toogleOpen">указатель на необходимость печати управляющих конструкций для приведения, свёртывания</param>
		private void OutputTextBox(XmlTextWriter xml, string fieldPrefix, ExternalField field, ExternalField.PresentationTypeEnum expression, RowFormat style, bool toogleOpen)
		{
			// Wraps one field in a list and uses the section's first style, so the RowFormat must
			// hold at least one collected style.
			List<ExternalField> labels = new List<ExternalField>();
			labels.Add(field);
			OutputTextBoxes(xml, fieldPrefix, style.Height, labels, expression, style.Style[0], toogleOpen);
		}

		/// <summary>
		/// Fills one cell's ReportItems. A null list writes a full empty TableCell instead. With
		/// two or more fields they are placed in a Rectangle at positions scaled by the row height:
		/// height 20 with CellRow 1 and field Height 2 gives Top 20 and Height 40, while Left and
		/// Width come from the field unscaled. Image fields become Image items only for Value and
		/// ForceAggregation; otherwise they are Textboxes named section prefix plus field Id.
		/// </summary>
		private void OutputTextBoxes(XmlTextWriter xml, string sectionPrefix, int height, List<ExternalField> fields, ExternalField.PresentationTypeEnum expression, string style, bool toogleOpen)
		{
			if (fields == null)
			{
				OutputEmptyCell(xml, style);
				return;
			}
			bool toBlock = fields.Count > 1;
			xml.WriteRaw("<ReportItems>");
			if (toBlock)
				xml.WriteRaw("<Rectangle><ReportItems>");
			for (int i = 0; i < fields.Count; i++)
			{
				ExternalField field = fields[i];
				if (field.Type == ColumnBase.ExternalTypeEnum.Image && (expression == ExternalField.PresentationTypeEnum.Value || expression == ExternalField.PresentationTypeEnum.ForceAggregation))
				{
					xml.WriteStartElement("Image");
					xml.WriteRaw("<Source>Embedded</Source><MIMEType /><Sizing>FitProportional</Sizing>");
				}
				else
				{
					xml.WriteStartElement("Textbox");
					xml.WriteAttributeString("Name", sectionPrefix + field.Id.ToString(CultureInfo.CurrentCulture));
				}
				if (toBlock)
				{
					xml.WriteStartElement("Top");
					xml.WriteValue(field.CellRow * height);
					xml.WriteFullEndElement();
					xml.WriteStartElement("Left");
					xml.WriteValue(field.CellColl);
					xml.WriteFullEndElement();
					xml.WriteStartElement("Height");
					xml.WriteValue(field.Height * height);
					xml.WriteFullEndElement();
					xml.WriteStartElement("Width");
					xml.WriteValue(field.Width);
					xml.WriteFullEndElement();
				}
				xml.WriteStartElement("Style");
				string fieldStyle = style;
				// Caption cells (Name) keep the template style as it is; field format, color, font
				// style and alignment apply only to value cells.
				if (expression != ExternalField.PresentationTypeEnum.Name)
				{
					OverwriteFormat(xml, field, expression);
					if (!String.IsNullOrEmpty(field.FontColor))
						fieldStyle = OverwriteColor(field.FontColor, fieldStyle);
					if (!String.IsNullOrEmpty(field.FontStyle))
						fieldStyle = OverwriteStyle(field.FontStyle, fieldStyle);
					if (!String.IsNullOrEmpty(field.Align))
						fieldStyle = OverwriteAlign(field.Align, fieldStyle);
				}
				xml.WriteRaw(fieldStyle);
				xml.WriteFullEndElement();
				xml.WriteStartElement("Value");
				xml.WriteValue(field.ToReportExpression(expression));
				xml.WriteFullEndElement();
				// The toggle starts expanded unless the field's Toggle is "0" and
				// ForceExpandedToggle is off.
				if (toogleOpen)
				{
					xml.WriteRaw("<ToggleImage><InitialState>");
					xml.WriteRaw(XmlConvert.ToString(ForceExpandedToggle || field.Toggle != "0"));
					xml.WriteRaw("</InitialState></ToggleImage>");
				}
				// CanGrow order: complex lines always false, captions always true, then Grow "0"
				// false and any other Grow true, and with no Grow the template's DrawGrid default.
				if (isComplexLine)
					xml.WriteRaw(ELEMENT_CAN_GROW_DISABLE);
				else
					xml.WriteRaw(expression == ExternalField.PresentationTypeEnum.Name ? ELEMENT_CAN_GROW_ENABLE : (field.Grow != null ? (field.Grow == "0" ? ELEMENT_CAN_GROW_DISABLE : ELEMENT_CAN_GROW_ENABLE) : defaultCanGrow));
				xml.WriteFullEndElement();
			}
			if (toBlock)
				xml.WriteRaw("</ReportItems></Rectangle>");
			xml.WriteRaw("</ReportItems>");
		}

		/// <summary>
		/// Writes a complete TableCell with an empty Textbox; with ClearBorders the Style element
		/// is written empty, so the cell takes no template borders.
		/// </summary>
		private void OutputEmptyCell(XmlTextWriter xml, string style)
		{
			xml.WriteRaw("<TableCell><ReportItems><Textbox>");
			xml.WriteStartElement("Style");
			if (!ClearBorders)
				xml.WriteRaw(style);
			xml.WriteFullEndElement();
			xml.WriteRaw("</Textbox></ReportItems></TableCell>");
		}

		/// <summary>
		/// Writes one TableRow per organizer row. When detailStartIndex &gt; 0 the row starts with
		/// empty cells for the group columns before selectedGroupIndex, then one cell for that
		/// group column spanning up to detailStartIndex. For detailStartIndex 3 and
		/// selectedGroupIndex 1 that is one empty cell, then column 1 with ColSpan 2, then columns
		/// 3 onwards. A negative selectedGroupIndex (summary rows) uses column 0 and shows its
		/// Aggregation. Data cells take the style at their column index, clamped to the last
		/// template style.
		/// </summary>
		private void OutputRows(XmlTextWriter xml, RowFormat rowFormat, CellOrganizer organizer, ExternalField.PresentationTypeEnum expression,  int selectedGroupIndex, int detailStartIndex)
		{
			if (rowFormat.RepeatOnNewPage != null)
				xml.WriteRaw(rowFormat.RepeatOnNewPage);
			int maxStyle = rowFormat.Style.Count - 1;
			xml.WriteStartElement("TableRows");
			for (int row = 0; row < organizer.RowCount; row++)
			{
				xml.WriteStartElement("TableRow");
				if (rowFormat.Height > 0)
				{
					xml.WriteStartElement("Height");
					xml.WriteValue(rowFormat.Height);
					xml.WriteFullEndElement();
				}
				xml.WriteStartElement("TableCells");
				if (detailStartIndex > 0)
				{
					for (int i = 0; i < selectedGroupIndex; i++)
						OutputTextBoxes(xml, rowFormat.SectionName, rowFormat.Height, null, expression, groupStyles[i].Header.Style[0], false);
					xml.WriteRaw("<TableCell>");
					int nextIndex = selectedGroupIndex >= 0 ? selectedGroupIndex : 0;
					OutputTextBoxes(xml, rowFormat.SectionName, rowFormat.Height, organizer[nextIndex][row],
						selectedGroupIndex < 0 ? ExternalField.PresentationTypeEnum.Aggregation : ExternalField.PresentationTypeEnum.Value, rowFormat.Style[0], true);
					xml.WriteRaw("<ColSpan>");
					xml.WriteValue(detailStartIndex - nextIndex);
					xml.WriteRaw("</ColSpan>");
					xml.WriteRaw("</TableCell>");
				}
				for (int i = detailStartIndex; i < organizer.Cells.Count; i++)
				{
					xml.WriteRaw("<TableCell>");
					OutputTextBoxes(xml, rowFormat.SectionName, rowFormat.Height, organizer[i][row], expression, rowFormat.Style[i > maxStyle ? maxStyle : i], false);
					xml.WriteRaw("</TableCell>");
				}
				xml.WriteFullEndElement();
				xml.WriteFullEndElement();
			}
			xml.WriteFullEndElement();
		}

		/// <summary>
		/// Groups on the field's data-set value "=Fields!C{Id}.Value", the same name OutputDataSets
		/// gives that field; a null field writes no Grouping.
		/// </summary>
		private void OutputGrouping(XmlTextWriter xml, ExternalField groupElement)
		{
			if (groupElement == null)
				return;
			xml.WriteStartElement("Grouping");
			xml.WriteAttributeString("Name", "Group" + groupElement.Id.ToString(CultureInfo.CurrentCulture));
			xml.WriteStartElement("GroupExpressions");
			xml.WriteStartElement("GroupExpression");
			xml.WriteValue("=Fields!C" + groupElement.Id.ToString(CultureInfo.CurrentCulture) + ".Value");
			xml.WriteFullEndElement();
			xml.WriteFullEndElement();
			xml.WriteFullEndElement();
		}

		/// <summary>
		/// Rows start visible and are toggled by the textbox named in the trigger; an empty trigger
		/// writes no Visibility.
		/// </summary>
		private void OutputVisibility(XmlTextWriter xml, string visibilityTrigger)
		{
			if (String.IsNullOrEmpty(visibilityTrigger))
				return;
			xml.WriteStartElement("Visibility");
			xml.WriteRaw("<Hidden>false</Hidden>");
			xml.WriteStartElement("ToggleItem");
			xml.WriteValue(visibilityTrigger);
			xml.WriteFullEndElement();
			xml.WriteFullEndElement();
		}

		/// <summary>
		/// Writes one table group's Grouping, Sorting, Visibility and Header (Footer when
		/// groupIndex &lt; -1). The return value follows the Textbox naming in OutputTextBoxes
		/// (section name plus field Id), so the next group or the Details can toggle on it. An
		/// undefined style writes nothing and returns an empty string, which leaves the next
		/// section with no toggle.
		/// </summary>
		private string OutputGroup(XmlTextWriter xml, ExternalLevel groupingLevel, CellOrganizer organizer, RowFormat rowFormat,
			string visibilityTrigger, ExternalField.PresentationTypeEnum expression,
			int groupIndex, int detailIndex)
		{
			if (!rowFormat.IsDefined)
				return String.Empty;
			OutputGrouping(xml, groupingLevel.Field);
			OutputSorting(xml, groupingLevel, true);
			OutputVisibility(xml, visibilityTrigger);
			xml.WriteStartElement(groupIndex < -1 ? "Footer" : "Header");
			OutputRows(xml, rowFormat, organizer, expression, groupIndex, detailIndex);
			xml.WriteFullEndElement();
			return rowFormat.SectionName + groupingLevel.Field.Id.ToString(CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Adds an outermost TableGroup for the totals, built from a fresh level and field and an
		/// "X"-prefixed copy of the control style, with the footer preferred. Passing -2 puts the
		/// rows in a Footer, and -1 puts them in a Header. The returned trigger is discarded, so
		/// totals never hide anything.
		/// </summary>
		private void OutputSummaryGroup(XmlTextWriter xml, CellOrganizer organizer, int detailIndex, int summaryType)
		{
			if (summaryType == 0)
				return;
			xml.WriteStartElement("TableGroup");
			ExternalField.PresentationTypeEnum expression = summaryType == 2 ? ExternalField.PresentationTypeEnum.Aggregation : ExternalField.PresentationTypeEnum.Summary;
			ExternalLevel sumLevel = new ExternalLevel(0) { Field = new ExternalField() };
			SectionFormat summaryStyle = new SectionFormat(controlStyle, "X");
			OutputGroup(xml, sumLevel, organizer, summaryStyle.Footer.IsDefined ? summaryStyle.Footer : summaryStyle.Header, String.Empty,
				expression, summaryStyle.Footer.IsDefined ? - 2 : - 1, detailIndex);
			xml.WriteFullEndElement();
		}

		/// <summary>
		/// Single-line layout: all group values share one leading column. The first grouping.Count
		/// columns are saved and grouping.Count-2 leading ones removed; each group then puts its
		/// own column into slot 0. With 3 levels (2 groups plus details) one column is removed,
		/// group 0 shows column 0 and group 1 shows column 1 in that slot, with ColSpan 1. With one
		/// level nothing is removed and there are no group rows.
		/// </summary>
		private string OutputTableSingleLineGroups(XmlTextWriter xml, ExternalLevelCollection grouping, CellOrganizer organizer)
		{
			string visibilityTrigger = String.Empty;
			xml.WriteStartElement("TableGroups");
			CellOrganizer.Column[] columns = new CellOrganizer.Column[grouping.Count];
			for (int i = 0; i < columns.Length; i++)
				columns[i] = organizer.Cells[i];
			if (grouping.Count > 1)
				organizer.Cells.RemoveRange(0, grouping.Count - 2);
			OutputSummaryGroup(xml, organizer, grouping.Count > 1 ? 1 : 0, summaryType);
			for (int row = 0; row < grouping.Count - 1; row++)
			{
				organizer.Cells[0] = columns[row];
				xml.WriteStartElement("TableGroup");
				visibilityTrigger = OutputGroup(xml, grouping[row], organizer, groupStyles[row].Header, visibilityTrigger,
					ExternalField.PresentationTypeEnum.Aggregation, 0, 1);
				xml.WriteFullEndElement();
			}
			// Slot 0 is reset after the groups are written, before TableColumns and the Details
			// rows use the organizer.
			if (grouping.Count > 1)
				organizer.Cells[0].Reset();
			xml.WriteFullEndElement();
			return visibilityTrigger;
		}

		/// <summary>
		/// Multi-line layout keeps one column per group: group row r leaves r empty cells, then
		/// spans its column to the detail start. With 3 levels group 0 spans 2 columns, group 1 has
		/// one empty cell and spans 1, and the summary spans 2 from column 0.
		/// </summary>
		private string OutputTableMultiLineGroups(XmlTextWriter xml, ExternalLevelCollection grouping, CellOrganizer organizer)
		{
			string visibilityTrigger = String.Empty;
			xml.WriteStartElement("TableGroups");
			OutputSummaryGroup(xml, organizer, grouping.Count - 1, summaryType);
			for (int row = 0; row < grouping.Count - 1; row++)
			{
				xml.WriteStartElement("TableGroup");
				visibilityTrigger = OutputGroup(xml, grouping[row], organizer, groupStyles[row].Header, visibilityTrigger,
					ExternalField.PresentationTypeEnum.Aggregation, row, grouping.Count - 1);
				xml.WriteFullEndElement();
			}
			xml.WriteFullEndElement();
			return visibilityTrigger;
		}

		/// <summary>
		/// Group sorts use the Aggregation expression, falling back to Value when it is empty.
		/// Detail sorts use Value, with ".Id" appended for fields where ConvertToDimension is 0 or
		/// more. A null level or empty sort list writes nothing.
		/// </summary>
		private void OutputSorting(XmlTextWriter xml, ExternalLevel level, bool isGrouping)
		{
			if (level != null && level.SortList.Count > 0)
			{
				xml.WriteStartElement("Sorting");
				foreach (ExternalSortItem sortItem in level.SortList)
				{
					xml.WriteStartElement("SortBy");
					xml.WriteStartElement("SortExpression");
					string fieldValue = sortItem.Field.ToReportExpression(isGrouping ? ExternalField.PresentationTypeEnum.Aggregation : ExternalField.PresentationTypeEnum.Value);
					if (String.IsNullOrEmpty(fieldValue))
						fieldValue = sortItem.Field.ToReportExpression(ExternalField.PresentationTypeEnum.Value);
					if (sortItem.Field.ConvertToDimension >= 0 && !isGrouping)
						fieldValue += ".Id";
					xml.WriteValue(fieldValue);
					xml.WriteFullEndElement();
					xml.WriteStartElement("Direction");
					xml.WriteValue(sortItem.SortType);
					xml.WriteFullEndElement();
					xml.WriteFullEndElement();
				}
				xml.WriteFullEndElement();
			}
		}

		/// <summary>
		/// Writes nothing unless the space has more columns than grouping levels. Child elements
		/// follow a fixed order: page break, Top, Width, DataSetName, Bookmark and Label,
		/// TableGroups, TableColumns, Header and Details. The third table written gets Top 64.
		/// Single-line grouping changes organizer.Cells before TableColumns is written, so the
		/// column list matches the merged layout.
		/// </summary>
		private void TableGenerator(ExternalMeasureSpace space, XmlTextWriter xml, int visualForm)
		{
			CellOrganizer organizer = new CellOrganizer(space);
			if (organizer.Cells.Count <= 0 || organizer.Cells.Count <= space.GroupingCount)
				return;
			isComplexLine = organizer.HasComplexCells;
			PrepareGroupStyles(space.GroupingCount, "M" + space.Id.ToString(CultureInfo.CurrentCulture));
			xml.WriteStartElement("Table");
			xml.WriteAttributeString("Name",
				!String.IsNullOrEmpty(space.Name) ? space.Name : ("Table" + space.Id.ToString(CultureInfo.CurrentCulture)));
			if (sequenceElement > 0)
			{
				xml.WriteStartElement("PageBreakAtStart");
				xml.WriteValue(true);
				xml.WriteFullEndElement();
			}
			xml.WriteStartElement("Top");
			xml.WriteValue(sequenceElement++ * 32);
			xml.WriteFullEndElement();
			xml.WriteStartElement("Width");
			xml.WriteValue(5);
			xml.WriteFullEndElement();
			xml.WriteStartElement("DataSetName");
			xml.WriteValue("M" + space.Id.ToString(CultureInfo.CurrentCulture));
			xml.WriteFullEndElement();
			if (!String.IsNullOrEmpty(space.Name))
			{
				xml.WriteStartElement("Bookmark");
				xml.WriteValue("M" + space.Id.ToString(CultureInfo.CurrentCulture));
				xml.WriteFullEndElement();
				xml.WriteStartElement("Label");
				xml.WriteValue(space.Name);
				xml.WriteFullEndElement();
			}
			string visibilityTrigger = visualForm == 2 ?
				OutputTableMultiLineGroups(xml, space.Levels, organizer) :
				OutputTableSingleLineGroups(xml, space.Levels, organizer);
			xml.WriteStartElement("TableColumns");
			foreach (CellOrganizer.Column column in organizer.Cells)
			{
				xml.WriteRaw("<TableColumn><Width>");
				xml.WriteValue(column.CellWidth.ToString(CultureInfo.CurrentCulture));
				xml.WriteRaw("pt</Width></TableColumn>");
			}
			xml.WriteFullEndElement();
			// The header row shows captions from column 0 with no leading span; Details toggle on
			// the innermost group's textbox and are sorted by the level at GroupingCount.
			if (controlStyle.Header.IsDefined)
			{
				xml.WriteStartElement("Header");
				OutputRows(xml, controlStyle.Header, organizer, ExternalField.PresentationTypeEnum.Name, 0, 0);
				xml.WriteFullEndElement();
			}
			if (detailStyle.Header.IsDefined)
			{
				xml.WriteStartElement("Details");
				OutputVisibility(xml, visibilityTrigger);
				OutputSorting(xml, space.Levels[space.GroupingCount], false);
				// In multi-line form the detail row leaves empty cells under the outer group
				// columns and writes the innermost group column with ColSpan 1 ahead of the value
				// columns.
				OutputRows(xml, detailStyle.Header, organizer, ExternalField.PresentationTypeEnum.Value,
					visualForm == 2 ? space.Levels.Count - 1 : 0, visualForm == 2 ? space.Levels.Count : 0);
				xml.WriteFullEndElement();
			}
			xml.WriteFullEndElement();
		}

		/// <summary>
		/// Writes one Row or Column grouping per level with this placement (0 rows, 1 columns) and
		/// returns how many. Each grouping after the first gets Visibility toggled by the previous
		/// one's "Grp{Id}" textbox. The first row grouping gets a totals Subtotal when summaryType
		/// &gt; 0, and every column grouping after the first gets one. A level without a field gets
		/// a placeholder textbox with Id -1000*space.Id - i (space 2, level 1 gives -2001) and
		/// leaves the trigger unchanged. groupStyles is indexed by level position, so it needs an
		/// entry for every level index reached.
		/// </summary>
		private int GenerateMatrixGrouping(ExternalMeasureSpace space, int placement, XmlTextWriter xml)
		{
			int headerCounter = 0;
			string horizontal = placement == 0 ? "Row" : "Column";
			string visibilityTrigger = null;
			for (int i = 0; i < space.Levels.Count; i++)
			{
				ExternalLevel level = space.Levels[i];
				if (level.Placement == placement)
				{
					headerCounter++;
					xml.WriteStartElement(horizontal + "Grouping");
					if (placement == 0)
					{
						xml.WriteStartElement("Width");
						xml.WriteValue(level.Field != null ? (level.Field.Width.ToString(CultureInfo.CurrentCulture) + "pt") : "0");
						xml.WriteFullEndElement();
					}
					if (placement == 1)
					{
						xml.WriteStartElement("Height");
						xml.WriteValue(groupStyles[i].Header.Height);
						xml.WriteFullEndElement();
					}
					xml.WriteStartElement("Dynamic" + horizontal + "s");
					OutputGrouping(xml, level.Field);
					OutputSorting(xml, level, true);
					if (placement == 0 && summaryType > 0 && headerCounter == 1)
					{
						xml.WriteStartElement("Subtotal");
						OutputTextBox(xml, "Summary", new ExternalField() { Name = "", Id = -1000 * space.Id - i }, ExternalField.PresentationTypeEnum.Name,
							controlStyle.Footer.IsDefined ? controlStyle.Footer : controlStyle.Header, false);
						xml.WriteStartElement("Position");
						xml.WriteValue(controlStyle.Footer.IsDefined ? "After" : "Before");
						xml.WriteFullEndElement();
						xml.WriteFullEndElement();
					}
					if (placement == 1 && visibilityTrigger != null)
					{
						xml.WriteStartElement("Subtotal");
						OutputTextBox(xml, "Summary", new ExternalField() { Name = "", Id = -1000 * space.Id - i }, ExternalField.PresentationTypeEnum.Name,
							groupStyles[i].Header, false);
						xml.WriteStartElement("Position");
						xml.WriteValue("After");
						xml.WriteFullEndElement();
						xml.WriteFullEndElement();
					}
					if (visibilityTrigger != null)
					{
						OutputVisibility(xml, visibilityTrigger);
					}
					if (level.Field != null)
					{
						visibilityTrigger = "Grp" + level.Field.Id.ToString(CultureInfo.CurrentCulture);
						OutputTextBox(xml, "Grp", level.Field, ExternalField.PresentationTypeEnum.Value, groupStyles[i].Header, true);
					}
					else
						OutputTextBox(xml, "EptGrp", new ExternalField() { Id = -1000 * space.Id - i }, ExternalField.PresentationTypeEnum.Value, detailStyle.Header, false);
					xml.WriteFullEndElement();
					xml.WriteFullEndElement();
				}
			}
			return headerCounter;
		}

		/// <summary>
		/// One static row or column per organizer column, each showing the caption from that
		/// column's first row, with styles reused in turn by j modulo the style count. The control
		/// header or footer must hold at least one style.
		/// </summary>
		private void GenerateMatrixStatic(CellOrganizer organizer, int placement, XmlTextWriter xml)
		{
			RowFormat matrixStyle = controlStyle.Header.IsDefined ? controlStyle.Header : controlStyle.Footer;
			string horizontal = placement == 0 ? "Row" : "Column";
			xml.WriteStartElement(horizontal + "Grouping");
			if (placement == 0)
			{
				xml.WriteStartElement("Width");
				xml.WriteValue("200pt");
				xml.WriteFullEndElement();
			}
			else
			{
				xml.WriteStartElement("Height");
				xml.WriteValue(matrixStyle.Height);
				xml.WriteFullEndElement();
			}
			xml.WriteStartElement("Static" + horizontal + "s");
			for (int j = 0; j < organizer.Cells.Count; j++)
			{
				xml.WriteStartElement("Static" + horizontal);
				OutputTextBoxes(xml, "Head", matrixStyle.Height, organizer[j][0], ExternalField.PresentationTypeEnum.Name, matrixStyle.Style[j % matrixStyle.Style.Count], false);
				xml.WriteFullEndElement();
			}
			xml.WriteFullEndElement();
			xml.WriteFullEndElement();
		}

		/// <summary>
		/// Gives a matrix with no column groupings a single 1cm static column holding a caption
		/// placeholder named after the space Id.
		/// </summary>
		private void GenerateMatrixEmptyStatic(XmlTextWriter xml, int id)
		{
			xml.WriteStartElement("ColumnGrouping");
			xml.WriteStartElement("Height");
			xml.WriteValue("1cm");
			xml.WriteFullEndElement();
			xml.WriteStartElement("StaticColumns");
			xml.WriteStartElement("StaticColumn");
			OutputTextBox(xml, "Atrapa", new ExternalField() { Id = id }, ExternalField.PresentationTypeEnum.Name, detailStyle.Header, false);
			xml.WriteFullEndElement();
			xml.WriteFullEndElement();
			xml.WriteFullEndElement();
		}

		/// <summary>
		/// Placement 0 puts every cell in one MatrixRow, and placement 1 gives each cell its own
		/// row. The iter counter handles both: starting at 1, the first cell opens the row and no
		/// later cell opens or closes one, so the row is closed after the loop. Starting at 2N,
		/// each cell opens and closes a row; with N = 3 iter goes 5,4 then 3,2 then 1,0.
		/// </summary>
		private void GenerateMatrixDetail(CellOrganizer organizer, int placement, XmlTextWriter xml)
		{
			int iter = placement == 0 ? 1 : organizer.Cells.Count * 2;
			xml.WriteStartElement("MatrixRows");
			for (int row = 0; row < organizer.Cells.Count; row++)
			{
				if (--iter >= 0)
				{
					xml.WriteStartElement("MatrixRow");
					xml.WriteStartElement("Height");
					xml.WriteValue(detailStyle.Header.Height.ToString(CultureInfo.CurrentCulture));
					xml.WriteFullEndElement();
					xml.WriteStartElement("MatrixCells");
				}
				xml.WriteStartElement("MatrixCell");
				OutputTextBoxes(xml, "MxLab", detailStyle.Header.Height, organizer[row][0],
					summaryType == 1 ? ExternalField.PresentationTypeEnum.Summary : ExternalField.PresentationTypeEnum.ForceAggregation,
					detailStyle.Header.Style[row % detailStyle.Header.Style.Count], false);
				xml.WriteFullEndElement();
				if (--iter >= 0)
				{
					xml.WriteFullEndElement();
					xml.WriteFullEndElement();
				}
			}
			if (placement == 0 && organizer.Cells.Count > 0)
			{
				xml.WriteFullEndElement();
				xml.WriteFullEndElement();
			}
			xml.WriteFullEndElement();
		}

		/// <summary>
		/// Placement 1 stops after the first column, because each measure is its own row there and
		/// the matrix has a single data column.
		/// </summary>
		private void GenerateMatrixSize(CellOrganizer organizer, int placement, XmlTextWriter xml)
		{
			xml.WriteStartElement("MatrixColumns");
			foreach (CellOrganizer.Column column in organizer.Cells)
			{
				xml.WriteStartElement("MatrixColumn");
				xml.WriteStartElement("Width");
				xml.WriteValue(column.CellWidth);
				xml.WriteFullEndElement();
				xml.WriteFullEndElement();
				if (placement == 1)
					break;
			}
			xml.WriteFullEndElement();
		}

		/// <summary>
		/// Drops the Levels.Count-1 leading group columns, since matrix groupings show group values
		/// themselves; 3 levels remove 2. Form 4 puts measures in static columns with all detail
		/// cells in one row. Other matrix forms put measures in static rows, and when there are no
		/// column groupings an empty static column is added. Column groupings are written before
		/// row groupings.
		/// </summary>
		private void MatrixGenerator(ExternalMeasureSpace space, XmlTextWriter xml, int visualForm)
		{
			CellOrganizer organizer = new CellOrganizer(space);
			if (organizer.Cells.Count <= 0 || organizer.Cells.Count <= space.GroupingCount)
				return;
			isComplexLine = organizer.HasComplexCells;
			if (space.Levels.Count > 1)
				organizer.Cells.RemoveRange(0, space.Levels.Count - 1);
			PrepareGroupStyles(space.GroupingCount, "M" + space.Id.ToString(CultureInfo.CurrentCulture));
			xml.WriteStartElement("Matrix");
			xml.WriteAttributeString("Name",
				!String.IsNullOrEmpty(space.Name) ? space.Name : ("Matrix" + space.Id.ToString(CultureInfo.CurrentCulture)));
			if (sequenceElement > 0)
			{
				xml.WriteStartElement("PageBreakAtStart");
				xml.WriteValue(true);
				xml.WriteFullEndElement();
			}
			xml.WriteStartElement("Top");
			xml.WriteValue(sequenceElement++ * 32);
			xml.WriteFullEndElement();
			xml.WriteStartElement("Width");
			xml.WriteValue(5);
			xml.WriteFullEndElement();
			if (!String.IsNullOrEmpty(space.Name))
			{
				xml.WriteStartElement("Bookmark");
				xml.WriteValue("M" + space.Id.ToString(CultureInfo.CurrentCulture));
				xml.WriteFullEndElement();
				xml.WriteStartElement("Label");
				xml.WriteValue(space.Name);
				xml.WriteFullEndElement();
			}
			xml.WriteStartElement("DataSetName");
			xml.WriteValue("M" + space.Id.ToString(CultureInfo.CurrentCulture));
			xml.WriteFullEndElement();
			xml.WriteStartElement("Corner");
			OutputTextBox(xml, "Crn", new ExternalField() { Id = space.Id }, ExternalField.PresentationTypeEnum.Name, detailStyle.Header, false);
			xml.WriteFullEndElement();
			xml.WriteStartElement("ColumnGroupings");
			int columnGroupings = GenerateMatrixGrouping(space, 1, xml);
			if (visualForm == 4)
				GenerateMatrixStatic(organizer, 1, xml);
			else
			{	if (columnGroupings == 0)
					GenerateMatrixEmptyStatic(xml, space.Id);
			}
			xml.WriteFullEndElement();
			xml.WriteStartElement("RowGroupings");
			GenerateMatrixGrouping(space, 0, xml);
			if (visualForm != 4)
				GenerateMatrixStatic(organizer, 0, xml);
			xml.WriteFullEndElement();
			GenerateMatrixDetail(organizer, visualForm == 4 ? 0 : 1, xml);
			GenerateMatrixSize(organizer, visualForm == 4 ? 0 : 1, xml);
			xml.WriteFullEndElement();
		}

		/// <summary>
		/// Flattens a space into an ungrouped list: each level with a field gives an ascending sort
		/// on that field, and a level without one gives its own sort items, in level order. Levels
		/// are then cleared and revalidated, and the list goes on Levels[0], so Validate must leave
		/// at least one level.
		/// </summary>
		private void PrepareSort(ExternalMeasureSpace space)
		{
			List<ExternalSortItem> sortList = new List<ExternalSortItem>();
			foreach (ExternalLevel level in space.Levels)
			{
				if (level.Field != null)
				{
					sortList.Add(new ExternalSortItem(null) { Id = level.Id, Field = level.Field, SortType = "Ascending" });
				}
				else if (level.SortList != null)
				{
					foreach (ExternalSortItem sortItem in level.SortList)
						sortList.Add(sortItem);
				}
			}
			space.Levels.Clear();
			space.Validate();
			space.Levels[0].SortList = sortList;
		}
		#endregion
		#endregion
		/// <summary>
		/// Returns null when the template has no "&lt;Report xmln" element; otherwise returns the
		/// UTF-8 bytes of the wrapped report.
		/// </summary>
		internal byte[] Generate(ExternalFormatedDocument doc, byte[] templateContent)
		{
			rdlTemplate = System.Text.Encoding.UTF8.GetString(templateContent);
			Range valueRange = GetRange(rdlTemplate, "Report", " xmln", new Range(0, rdlTemplate.Length));
			if (valueRange.IsEmpty)
				return null;
			MemoryStream stream = new MemoryStream();
			XmlTextWriter xml = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
			xml.WriteStartElement("CyraVexReport");
			xml.WriteAttributeString("RenderType", "2");
			// A fixed empty data schema and an empty FilterSets are written ahead of the report
			// body.
			xml.WriteRaw("<Data><Schema><CyraVexDataSpace IdStr = \"00000000-0000-0000-0000-000000000000\" ><Data></Data></CyraVexDataSpace></Schema></Data><FilterSets/>");
			// Keeps the Report element through its "</Report>" (9 characters), dropping any text
			// before and after it.
			rdlTemplate = rdlTemplate.Substring(valueRange.start, valueRange.stop - valueRange.start + 9);
			valueRange = GetRange(rdlTemplate, "DrawGrid", " xmlns", new Range(0, rdlTemplate.Length));
			// Value cells without their own Grow setting can grow only if the DrawGrid element
			// exists and has 'T' at a fixed offset from its start.
			defaultCanGrow = valueRange.IsEmpty || rdlTemplate[valueRange.start + 21] != 'T' ? ELEMENT_CAN_GROW_DISABLE : ELEMENT_CAN_GROW_ENABLE;
			Range tableRange = PrepareTableSettings();
			if (tableRange.IsEmpty)
				tableRange = PrepareMatrixSettings();
			sequenceElement = 0;
			// Copies the template up to its Table or Matrix; that element itself is replaced by
			// the generated ones.
			xml.WriteRaw(rdlTemplate.Substring(0, tableRange.start));
			foreach (ExternalMeasureSpace space in doc.Spaces)
			{
				// A document Summary of 2 makes each space decide on its own: space Summary "1"
				// gives 2 and anything else 0. Other document values apply to every space.
				summaryType = doc.Summary == 2 ? (space.Summary == "1" ? 2 : 0) : doc.Summary;
				// Spaces whose name ends in "Hidden", in any case, get no table, though
				// OutputDataSets still writes their DataSet.
				if (space.Name.EndsWith("Hidden", StringComparison.InvariantCultureIgnoreCase))
					continue;
				// The document's form wins unless it is 0; form 0 flattens the grouping and
				// renders form 1. A low byte above 2 selects a matrix, so 4 gives a matrix while 2
				// or 0x102 give a multi-line table.
				int visualForm = doc.VisualForm == 0 ? space.VisualForm : doc.VisualForm;
				if (visualForm == 0)
				{
					PrepareSort(space);
					visualForm = 1;
				}
				if ((visualForm & 0xFF) > 2)
					MatrixGenerator(space, xml, visualForm);
				else
					TableGenerator(space, xml, visualForm);
			}
			// Template text between the table and DataSets is copied, the template DataSets are
			// replaced, and the text after "</DataSets>" (11 characters), which closes the Report,
			// is copied last.
			Range dataRange = GetRange(rdlTemplate, "DataSets", SUFFIX_EMPTY, new Range(tableRange.stop, rdlTemplate.Length));
			xml.WriteRaw(rdlTemplate.Substring(tableRange.stop + 10, dataRange.start - (tableRange.stop + 10)));
			OutputDataSets(xml, doc);
			xml.WriteRaw(rdlTemplate.Substring(dataRange.stop + 11));
			// Flush comes before ToArray so buffered output reaches the stream; Close comes after
			// the bytes are taken.
			xml.WriteFullEndElement();
			xml.Flush();
			byte[] result = stream.ToArray();
			xml.Close();
			return result;
		}

		/// <summary>
		/// Character offsets into a searched string: start is the opening tag's '&lt;' and stop the
		/// closing tag's '&lt;'. The range is empty when either is negative, as when an opening tag
		/// is found without its closing tag.
		/// </summary>
		private struct Range
		{
			internal int start;
			internal int stop;
			internal Range(int start, int stop)
			{
				this.start = start;
				this.stop = stop;
			}
			internal bool IsEmpty
			{
				get
				{
					return start < 0 || stop < 0;
				}
			}
		}

		/// <summary>
		/// A header and footer pair named "H" and "F" plus the section name; the copy constructor
		/// adds the prefix to both.
		/// </summary>
		private class SectionFormat
		{
			internal RowFormat Header;
			internal RowFormat Footer;
			internal SectionFormat(string sectionName)
			{
				Header = new RowFormat("H" + sectionName);
				Footer = new RowFormat("F" + sectionName);
			}
			internal SectionFormat(SectionFormat source, string prefixName)
			{
				Header = new RowFormat(source.Header, prefixName);
				Footer = new RowFormat(source.Footer, prefixName);
			}
		}

		/// <summary>
		/// A copy shares the source's Style list, so only the section name differs between template
		/// and per-space copies. IsDefined is true once any style has been collected, and output
		/// code skips sections that have none.
		/// </summary>
		private class RowFormat
		{
			internal string SectionName;
			internal int Height;
			internal string RepeatOnNewPage;
			internal List<string> Style;
			internal RowFormat(string sectionName)
			{
				Style = new List<string>();
				SectionName = sectionName;
			}
			internal RowFormat(RowFormat source, string prefixName)
			{
				SectionName = prefixName + source.SectionName;
				Height = source.Height;
				RepeatOnNewPage = source.RepeatOnNewPage;
				Style = source.Style;
			}
			internal bool IsDefined
			{
				get
				{
					return Style.Count > 0;
				}
			}
		}
	}
}
