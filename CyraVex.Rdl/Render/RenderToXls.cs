/*
 * Renders an evaluated report, page by page, into an .xls workbook through NPOI's HSSF model, with
 * one sheet per page. Each page's positioned elements become a grid: their edges give row and
 * column boundaries, boundaries that lie close together are merged, and each text, image or chart
 * goes into the cell or merged range those boundaries enclose. Every page sheet is cloned from
 * sheet 0 of a template workbook, which carries the print header and footer, and the template
 * sheets are removed before writing. Hyperlinks take two passes: links are made first, page
 * rendering records each target's cell address, and AssignHyperlinks fills the addresses in at the
 * end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using System.Drawing;
using NPOI.HSSF.UserModel;
using CyraVex.Rdl.Engine;
using System.Threading;
using System.Globalization;

namespace CyraVex.Rdl.Render
{
    public class RenderToXls : IProcessingEvaluating
    {
        /// <summary>
        /// Per report element and style settings for value cells: the parsed data type, the .NET
        /// format used to parse dates, the shared NPOI style and the culture provider used for
        /// parsing.
        /// </summary>
        class CellProperty
        {
            #region [percentage formats]
            /// <summary>
            /// Excel percent formats indexed by the number of decimals asked for, from 0 to 5.
            /// </summary>
            static string[] percentageFormats = new string[]{
                "0%", "0.0%", "0.00%", "0.000%", "0.0000%", "0.00000%"
            };
            #endregion

            internal TextBox.FieldTypeEnum DataType;
            internal string Format;
            internal ICellStyle Style;
            internal IFormatProvider Provider;

            /// <summary>
            /// Only the cell's workbook is read here, so the instance built from the first cell is
            /// reused for every later cell of the same element and style.
            /// </summary>
            internal CellProperty(TextElement textItem, ICell cell, List<ICellStyle>[] styles)
            {
                TextBox tb = textItem.ReportElement as TextBox;
                DataType = tb.FieldType;

                string fmt=null;
                if (DataType != TextBox.FieldTypeEnum.String)
                {
                    // Non-string field types are treated as flags: any type with the Date bit
                    // becomes Date, and every other one becomes Double.
                    DataType = (DataType & TextBox.FieldTypeEnum.Date) == 0 ? TextBox.FieldTypeEnum.Double : TextBox.FieldTypeEnum.Date;

                    fmt = tb.Style.Format(null);    // ovo stilsko polje koristim umesto tb.Format, jer ima i sledecu funkcionalnost.
                    // For example "{0:N2}" becomes "N2": the first three characters and the
                    // closing brace are dropped.
                    if (!string.IsNullOrEmpty(fmt))  //vadjenje fromata iz {0:fmt}
                        fmt = fmt.Substring(3, fmt.Length - 4);

                    if (DataType == TextBox.FieldTypeEnum.Date)
                    {
                        // Format keeps the .NET pattern for exact parsing, while fmt becomes the
                        // pattern given to Excel. An empty or one-letter standard format such as
                        // "d" has no Excel meaning, so the culture's short date pattern is used in
                        // its place.
                        Format = fmt;
                        if (string.IsNullOrEmpty(fmt) || fmt.Length == 1)
                            fmt = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(fmt) && fmt[0] == 'P')  //P pretstavlja fumat kada se iz aplikacije zadaje {0:P5}, itd...
                        {
                            // "P2" gives index 2 and so "0.00%"; a bare "P" takes the culture's
                            // decimal digit count, and any index above 5 is clamped to "0.00000%".
                            int fmtIndex = (fmt.Length > 1) ? int.Parse(fmt.Substring(1)) : Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalDigits;
                            fmt = percentageFormats[fmtIndex < percentageFormats.Length ? fmtIndex : percentageFormats.Length - 1];
                        }
                        // A format ending in '%' makes SetValue remove the last character of the
                        // text and scale by 0.01, so "12.5%" is stored as 0.125.
                        if (!string.IsNullOrEmpty(fmt) && fmt[fmt.Length - 1] == '%') //dalje se tretiraju kao data type para {0:P5} 
                            DataType = TextBox.FieldTypeEnum.Decimal;
                    }
                }
                IWorkbook book = cell.Sheet.Workbook;

                HorizontalAlignment alignment = this.Align(textItem.TextAlign);
                VerticalAlignment verticalAlignment = this.VerticalAlign(((TextStyle)textItem.Style).VerticalAlign);
                // Format 0 is kept when there is no format, so cells without one match only style
                // variants that also have no data format.
                short format = 0;
                if (!string.IsNullOrEmpty(fmt))
                    format = book.CreateDataFormat().GetFormat(fmt);

                // Index 0 of the list holds the base style built from the TextStyle. Later entries
                // are variants that differ only in alignment, vertical alignment and data format,
                // and each is reused so that equal combinations share one workbook style.
                List<ICellStyle> list = styles[textItem.StyleIndex];

                foreach (ICellStyle s in list)
                    if (s.Alignment == alignment && s.VerticalAlignment == verticalAlignment && s.DataFormat == format)
                    {
                        Style = s;
                        break;
                    }


                if (Style == null)
                {
                    // If no variant matches, the base style is cloned and the new variant is
                    // stored in the list for later cells.
                    Style = book.CreateCellStyle();
                    Style.CloneStyleFrom(list[0]);
                    Style.DataFormat = format;
                    Style.Alignment = alignment;
                    Style.VerticalAlignment = verticalAlignment;
                    list.Add(Style);
                }
                // A String type leaves Provider null, because SetValue writes string text without
                // parsing it.
                switch (DataType)
                {
                    case TextBox.FieldTypeEnum.Double:
                    case TextBox.FieldTypeEnum.Decimal:
                        this.Provider = Thread.CurrentThread.CurrentCulture.NumberFormat;
                        break;
                    case TextBox.FieldTypeEnum.Date:
                        this.Provider = Thread.CurrentThread.CurrentCulture.DateTimeFormat;
                        break;
                }
            }

            /// <summary>
            /// Left, Center and Right map directly; any other alignment falls back to Excel's
            /// General alignment.
            /// </summary>
            HorizontalAlignment Align(CyraVex.Rdl.Engine.Style.TextAlignEnum align)
            {
                switch (align)
                {
                    case CyraVex.Rdl.Engine.Style.TextAlignEnum.Left:
                        return HorizontalAlignment.Left;
                    case CyraVex.Rdl.Engine.Style.TextAlignEnum.Center:
                        return HorizontalAlignment.Center;
                    case CyraVex.Rdl.Engine.Style.TextAlignEnum.Right:
                        return HorizontalAlignment.Right;
                    default:
                        return HorizontalAlignment.General;

                }
            }
            /// <summary>
            /// Top and Middle map directly; every other value, Bottom included, becomes Bottom.
            /// </summary>
            VerticalAlignment VerticalAlign(CyraVex.Rdl.Engine.Style.VerticalAlignEnum align)
            {
                switch (align)
                {
                    case CyraVex.Rdl.Engine.Style.VerticalAlignEnum.Top:
                        return VerticalAlignment.Top;
                    case CyraVex.Rdl.Engine.Style.VerticalAlignEnum.Middle:
                        return VerticalAlignment.Center;
                    default:
                        return VerticalAlignment.Bottom;
                }

            }
        }

        #region [fields]
        /// <summary>
        /// Template path read by FactoryWorkBook. It is cleared if opening the file throws, so
        /// later renders stop trying it.
        /// </summary>
        string templatePath;
        /// <summary>
        /// Count of sheets the template brought, or 1 when an empty one was created; these are
        /// deleted from index 0 before the workbook is written.
        /// </summary>
        int templateSheets;
        bool generateFooter;
        bool generateHeader;

        #region [Prepare Elements]
        /// <summary>
        /// Row and column boundary sets for the current page, rebuilt on each page and seeded with
        /// 0 so the grid starts at the page edge.
        /// </summary>
        HashSet<int> uniqueRows;
        HashSet<int> uniqueCols;
        /// <summary>
        /// Sorted and merged boundaries. Sheet row k spans _rows[k] to _rows[k + 1], and the same
        /// holds for columns.
        /// </summary>
        List<int> _rows;
        List<int> _cols;
        /// <summary>
        /// Maps an image's hash code to its index in the workbook's picture list, so a repeated
        /// image is stored once.
        /// </summary>
        Dictionary<int, int> pictureCache;
        #endregion

        /// <summary>
        /// One list of cell styles per index of the report's style list; entries for styles that
        /// are not TextStyle stay null.
        /// </summary>
        List<ICellStyle>[] styles;
        /// <summary>
        /// Link target elements, mapped to a "Sheet!A1" address once the element is rendered, or to
        /// null until then.
        /// </summary>
        Dictionary<Element, string> elementAdresses;
        Dictionary<string, Element> idLinks;
        /// <summary>
        /// Parallel lists: hyperLinks[i] receives the address of hyperElements[i] in
        /// AssignHyperlinks.
        /// </summary>
        List<Element> hyperElements;
        List<IHyperlink> hyperLinks;

        //Optimisation
        Dictionary<int, CellProperty> cacheCellProps;

        const int _fontHeight = 1;
        /// <summary>
        /// Last custom palette slot used; it is reset for each render, and GetColorIndex takes the
        /// next slot after it.
        /// </summary>
        short colorReservedIndex;
        #endregion

        /// <summary>
        /// Multipliers from layout units to NPOI row height and column width, set through RowScale
        /// and ColumnScale.
        /// </summary>
        int _lineHeight = 20;
        int _colWidth = 48;

        /// <summary>
        /// When true, each toggle row group is also collapsed after it is grouped.
        /// </summary>
        public bool ColapseElements;
        public byte[] Render(EvaluatedReport evaluatedReport)
        {
            PageSpliter pageSpliter = new PageSpliter(evaluatedReport);
            return this.Render(pageSpliter);
        }
        public byte[] Render(PageSpliter pageSplitter)
        {
            CultureInfo saveCulture = null;
            CultureInfo newCulture = null;
            try
            {
                // An unknown language name throws; the catch leaves newCulture null, so the
                // current culture stays in force.
                newCulture = string.IsNullOrEmpty(pageSplitter.EvaluatedRaport.Report.Language) ? null : CultureInfo.CreateSpecificCulture(pageSplitter.EvaluatedRaport.Report.Language);
            }
            catch { }
            if (newCulture != null)
            {
                saveCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // The culture is switched only when it differs, and saveCulture stays set only
                // then, so it is restored at the end only when it was changed.
                if (newCulture.Name == saveCulture.Name)
                    saveCulture = null;
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = newCulture;
            }

            this.RowScale = pageSplitter.EvaluatedRaport.Report.ExportScaleHeight;
            this.ColumnScale = pageSplitter.EvaluatedRaport.Report.ExportScaleWidth;

            this.cacheCellProps = new Dictionary<int, CellProperty>();

            IWorkbook workBook = this.FactoryWorkBook(null);

            // This must run before any page sheet exists, because CreateSheet clones sheet 0 and
            // the clone carries the header and footer.
            this.GenerateTemplatePage(workBook, pageSplitter);
            colorReservedIndex = 48;

            IDataFormat fmt = workBook.CreateDataFormat();

            //temporary - first style for Date-Only cell
            workBook.CreateCellStyle().DataFormat = fmt.GetFormat("yyyy-mm-dd");

            //Style for just string
            ICellStyle stdStyle = workBook.CreateCellStyle();
            short txtFormat = fmt.GetFormat("@");
            stdStyle.DataFormat = txtFormat;

            EvaluatedReport report = pageSplitter.EvaluatedRaport;
            // Must be filled before any page is rendered, because CellProperty reads
            // styles[StyleIndex][0] as the base style to clone.
            styles = new List<ICellStyle>[report.StyleList.Count];

            for (int i = 0; i < report.StyleList.Count; i++)
                if (report.StyleList[i] is TextStyle)
                {
                    styles[i] = new List<ICellStyle>();
                    styles[i].Add(CreateCellStyle(workBook, (TextStyle)report.StyleList[i]));
                }

            // Runs before the page loop so that elementAdresses already lists every link target
            // when Render looks for them.
            CollectHyperlinks(report, workBook);

            for (int pageIndex = 0; pageIndex < pageSplitter.Pages.Count; pageIndex++)
            {
                // With 3 pages, the second one reports 1 * 100 / 3 = 33 percent and the text
                // "2/3".
                if (this.ProgressEvaluating != null)
                    this.ProgressEvaluating(this, pageIndex * 100 / pageSplitter.Pages.Count, string.Format("{0}/{1}", pageIndex + 1, pageSplitter.Pages.Count));

                uniqueRows = new HashSet<int>();
                uniqueRows.Add(0);

                uniqueCols = new HashSet<int>();
                uniqueCols.Add(0);
                this.BuildRowsCols(pageSplitter.Pages[pageIndex]);

                _rows = new List<int>(uniqueRows);
                _rows.Sort();
                // Boundaries are sorted first, because MinimiseSet only compares neighbours.
                MinimiseSet(_rows);

                _cols = new List<int>(uniqueCols);
                _cols.Sort();
                MinimiseSet(_cols);

                ISheet sheet = this.CreateSheet(workBook, "Sheet" + (pageIndex + 1).ToString(), pageSplitter);

                IPrintSetup ps = sheet.PrintSetup;
                var def = pageSplitter.EvaluatedRaport.Report;
                ps.Landscape = def.PageWidth > def.PageHeight;
                // The paper size index is 8 when the page height exceeds the threshold for its
                // orientation (600 in landscape, 900 in portrait) and 9 otherwise. A portrait page
                // 1000 high gives 8.
                ps.PaperSize = (short)(8 + (ps.Landscape ? (def.PageHeight > 600 ? 0 : 1) : (def.PageHeight > 900 ? 0 : 1)));
                this.Render(pageSplitter.Pages[pageIndex], sheet, workBook);
            }

            // Runs after all pages, because a link's target may sit on a later page than the link
            // itself.
            AssignHyperlinks();

            // The bookmark sheet and the page sheets come after the template sheets, so removing
            // index 0 this many times deletes only the template sheets.
            for (int i = 0; i < templateSheets; i++)
                workBook.RemoveSheetAt(0);

            MemoryStream outputStream = new MemoryStream();
            workBook.Write(outputStream);
            byte[] resultPdf = outputStream.ToArray();
            outputStream.Flush();
            outputStream.Close();
            this.Dispose();
            if (saveCulture != null)
                System.Threading.Thread.CurrentThread.CurrentCulture = saveCulture;
            cacheCellProps.Clear();
            return resultPdf;
        }



        /// <summary>
        /// Header and footer are written only to sheet 0, the sheet every page sheet is cloned
        /// from.
        /// </summary>
        void GenerateTemplatePage(IWorkbook workbook, PageSpliter pageSpliter)
        {
            templateSheets = workbook.NumberOfSheets;
            if (templateSheets == 0)
            {
                workbook.CreateSheet();
                templateSheets = 1;
            }
            ISheet tmpSheet = workbook.GetSheetAt(0);
            if (this.generateHeader)
                this.GenerateHeaderFooter(tmpSheet.Header, pageSpliter.Header, pageSpliter.EvaluatedRaport.StyleList);
            if (this.generateFooter)
                this.GenerateHeaderFooter(tmpSheet.Footer, pageSpliter.Footer, pageSpliter.EvaluatedRaport.StyleList);
        }
        /// <summary>
        /// Text children of the header or footer page are sorted by alignment into the left, center
        /// and right sections. Several texts in one section are joined on separate lines, and empty
        /// sections are left as they are in the template.
        /// </summary>
        void GenerateHeaderFooter(IHeaderFooter item, SinglePage page, List<BoxStyle> styleList)
        {
            string mainContent = string.Empty;
            string leftContent = string.Empty;
            string rightContent = string.Empty;
            foreach (var child in page.Children)
            {
                TextElement textItem = child as TextElement;
                if (textItem == null || string.IsNullOrEmpty(textItem.Text))
                    continue;

                TextStyle ts = styleList[textItem.StyleIndex] as TextStyle;

                switch (textItem.TextAlign)
                {
                    case CyraVex.Rdl.Engine.Style.TextAlignEnum.Left:
                        leftContent = GenerateExcelContent(leftContent, ts, textItem.Text);
                        break;

                    case CyraVex.Rdl.Engine.Style.TextAlignEnum.Right:
                        rightContent = GenerateExcelContent(rightContent, ts, textItem.Text);
                        break;

                    default:
                        mainContent = GenerateExcelContent(mainContent, ts, textItem.Text);
                        break;
                }

            }
            if (leftContent.Length > 0)
                item.Left = leftContent;
            if (mainContent.Length > 0)
                item.Center = mainContent;
            if (rightContent.Length > 0)
                item.Right = rightContent;
        }
        /// <summary>
        /// For a font size of 10 the prefix is "&amp;10", then the family name in quotes after
        /// "&amp;". The page number and page count placeholders are turned into Excel's &amp;P and
        /// &amp;N codes.
        /// </summary>
        string GenerateExcelContent(string content, TextStyle ts, string newText)
        {
            newText = newText.Replace("ExcelPageNo", "&P");
            newText = newText.Replace("ExcelPageCount", "&N");
            string fontStyle = string.Format("&{1:00}&\"{0}\"", ts.FontFamily, ts.FontSize);
            if (CheckOfficeCode(content, "&B", ts.FontWeight == CyraVex.Rdl.Engine.Style.FontWeightEnum.Bold))
                fontStyle += "&B";
            if (CheckOfficeCode(content, "&I", ts.FontStyle == CyraVex.Rdl.Engine.Style.FontStyleEnum.Italic))
                fontStyle += "&I";

            return content + (content.Length > 0 ? "\n" : string.Empty) + fontStyle + newText;
        }
        bool CheckOfficeCode(string content, string code, bool existance)
        {
            int start = 0;
            int count = 0;

            // Each match moves the search one character past the match start; IndexOf returns -1
            // when nothing more is found, which makes the sum 0 and ends the loop.
            while ((start = content.IndexOf(code, start) + 1) > 0)
                count++;

            return existance == (count % 2 == 0);
        }

        #region [Methods - Hyperlinks]
        /// <summary>
        /// Creates a Bookmarks sheet laid out as an outline, with an empty document hyperlink per
        /// bookmark. It also registers every bookmark and id-link target in elementAdresses with a
        /// null address for Render to fill in.
        /// </summary>
        void CollectHyperlinks(EvaluatedReport evaluatedReport, IWorkbook workBook)
        {
            elementAdresses = new Dictionary<Element, string>();
            hyperElements = new List<Element>();
            hyperLinks = new List<IHyperlink>();

            List<KeyValuePair<string, Element>> bookmarks = evaluatedReport.Report.Bookmarks;
            if (bookmarks != null)
            {
                ICreationHelper createHelper = workBook.GetCreationHelper();
                ISheet bookmarkSheet = workBook.CreateSheet("Bookmarks");
                bookmarkSheet.DisplayGridlines = false;
                bookmarkSheet.DefaultColumnWidth = 2;
                bookmarkSheet.RowSumsBelow = false;
                var rowIndex = 0;
                var collIndex = 0;
                // elements[k] holds the last bookmark element placed at outline level k, and
                // collapseStart[k] the row where that level was last used.
                Element[] elements = new Element[16];
                int[] collapseStart = new int[16];
                foreach (KeyValuePair<string, Element> bookmark in bookmarks)
                {
                    IHyperlink link;
                    var elementLevel = 0;
                    var element = bookmark.Value.Parent;
                    // The bookmark's level is one more than the level of the nearest ancestor
                    // found among the current outline elements, or 0 when no ancestor is in the
                    // outline.
                    while (element != null)
                    {
                        for (int i = 0; i <= collIndex; i++)
                            if (elements[i] == element)
                            {
                                elementLevel = i + 1;
                                element = null;
                                break;
                            }
                        if (element != null)
                            element = element.Parent;
                    }

                    elements[elementLevel] = bookmark.Value;

                    if (!elementAdresses.ContainsKey(bookmark.Value))
                        elementAdresses.Add(bookmark.Value, null);

                    link = createHelper.CreateHyperlink(HyperlinkType.Document);

                    ICell cell = bookmarkSheet.CreateRow(rowIndex).CreateCell(elementLevel);
                    cell.SetCellValue(bookmark.Key);
                    cell.Hyperlink = link;
                    // The title is merged from its level column through column 20, so deeper
                    // levels are indented by one narrow column each.
                    bookmarkSheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, elementLevel, 20));
                    hyperElements.Add(bookmark.Value);
                    hyperLinks.Add(link);

                    // When the level goes back up or stays level, the rows under each deeper level
                    // that is closed are grouped. For example, A at row 0, its child B at row 1
                    // and C at level 0 at row 2 group row 1 under A.
                    for (int i = elementLevel; i < collIndex; i++)
                        bookmarkSheet.GroupRow(collapseStart[i] + 1, rowIndex - 1);
                    collapseStart[elementLevel] = rowIndex;
                    collIndex = elementLevel;

                    rowIndex++;


                }

                // Groups every level still open after the last bookmark.
                for (int i = 0; i < collIndex; i++)
                    bookmarkSheet.GroupRow(collapseStart[i] + 1, rowIndex - 1);

                elements = null;
            }

            idLinks = new Dictionary<string, Element>();
            List<KeyValuePair<string, Element>> l = evaluatedReport.Report.IdLinks;
            if (l != null)
                foreach (KeyValuePair<string, Element> kvp in l)
                {
                    // Only the first element for each id key is kept.
                    if (!idLinks.ContainsKey(kvp.Key))
                    {
                        idLinks.Add(kvp.Key, kvp.Value);
                        if (!elementAdresses.ContainsKey(kvp.Value))
                            elementAdresses.Add(kvp.Value, null);
                    }
                }
        }
        void AssignHyperlinks()
        {
            for (int i = 0; i < hyperElements.Count; i++)
            {
                Element element = hyperElements[i];
                string address;
                if (elementAdresses.TryGetValue(element, out address))
                    if (address != null)
                        hyperLinks[i].Address = address;
            }
        }

        #endregion

        #region [virtual methods]
        /// <summary>
        /// Opens the template as an HSSF workbook when the path exists; otherwise, or when opening
        /// throws, an empty workbook is created.
        /// </summary>
        protected virtual IWorkbook FactoryWorkBook(Stream fileStream)
        {
            if (fileStream == null && !string.IsNullOrEmpty(templatePath) && System.IO.File.Exists(templatePath))
            {
                try { fileStream = new FileStream(templatePath, FileMode.Open, FileAccess.Read); }
                catch { fileStream = null; templatePath = null; }
            }

            return fileStream == null ? new HSSFWorkbook() : new HSSFWorkbook(fileStream);
        }


        /// <summary>
        /// Rows and columns are made from the gaps between consecutive boundaries. For example, row
        /// boundaries [0, 11, 30] with the default line height of 20 give rows of height 220 and
        /// 380. Each column gets its width plus 2 units of extra space.
        /// </summary>
        ISheet CreateSheet(IWorkbook workBook, string sheetName, PageSpliter pageSpliter)
        {
            ISheet sheet = workBook.CloneSheet(0);

            workBook.SetSheetName(workBook.GetSheetIndex(sheet), sheetName);

            sheet.DisplayGridlines = false;


            for (int i = 1; i < _rows.Count; i++)
            {
                var row = sheet.CreateRow(i - 1);
                if (_lineHeight > 0)
                    row.Height = (short)((_rows[i] - _rows[i - 1]) * _lineHeight);
            }

            for (int i = 1; i < _cols.Count; i++)
                sheet.SetColumnWidth(i - 1, (_cols[i] - _cols[i - 1] + 2) * _colWidth);

            // The margins are divided by 72, so a margin of 36 becomes 0.5. The header and footer
            // body heights are added when those are generated, so the sheet body starts below
            // them.
            sheet.SetMargin(MarginType.LeftMargin, pageSpliter.LeftMargin / 72d);
            sheet.SetMargin(MarginType.RightMargin, pageSpliter.RightMargin / 72d);
            sheet.SetMargin(MarginType.TopMargin, (pageSpliter.TopMargin + (this.generateHeader ? pageSpliter.Header.BodyHeight : 0)) / 72d);
            sheet.SetMargin(MarginType.BottomMargin, (pageSpliter.BottomMargin + (this.generateFooter ? pageSpliter.Footer.BodyHeight : 0)) / 72d);

            return sheet;

        }
        /// <summary>
        /// Clears the per-render collections so a later render starts empty.
        /// </summary>
        void Dispose()
        {
            //Reset only for fields not fron bigger inmstances
            if (this._rows != null)
                this._rows.Clear();
            if (this._cols != null)
                this._cols.Clear();
            if (pictureCache != null)
                pictureCache.Clear();
            if (elementAdresses != null)
                elementAdresses.Clear();
            if (hyperElements != null)
                hyperElements.Clear();
            if (hyperLinks != null)
                hyperLinks.Clear();
            if (idLinks != null)
                idLinks.Clear();
            styles = null;
        }


        #region [Methods - Prepare element]
        /// <summary>
        /// Only text, image and chart elements add boundaries. Tops are measured from the page top
        /// and lefts from the absolute left, so each page's grid starts at its own row 0.
        /// </summary>
        void BuildRowsCols(SinglePage page)
        {
            int pageTop = page.AbsolutePageTop;
            foreach (Element item in page.Children)
            {
                int top = item.AbsoluteTop - pageTop;
                int left = item.AbsoluteLeft;
                if (item is TextElement || item is ImageElement || item is ChartElement)
                {
                    int index = top;
                    if (!uniqueRows.Contains(index))
                        uniqueRows.Add(index);

                    index = top + item.Height;
                    if (!uniqueRows.Contains(index))
                        uniqueRows.Add(index);

                    index = left;
                    if (!uniqueCols.Contains(index))
                        uniqueCols.Add(index);

                    index = left + item.Width;
                    if (!uniqueCols.Contains(index))
                        uniqueCols.Add(index);
                }
            }
        }
        /// <summary>
        /// Merges neighbouring boundaries no more than ELEMENT_PADDING apart into their midpoint;
        /// for example [0, 10, 12, 30] becomes [0, 11, 30].
        /// </summary>
        void MinimiseSet(List<int> list)
        {
            for (int i = 1; i < list.Count; i++)
                if (list[i] - list[i - 1] <= ELEMENT_PADDING)
                {
                    list[i - 1] = (list[i - 1] + list[i]) / 2;
                    list.RemoveAt(i);
                }
        }
        /// <summary>
        /// A binary search for the last boundary that is at or below the value, which is the row or
        /// column index containing that point. For list [0, 11, 30] and value 15 it returns 1; a
        /// value below every boundary gives 0.
        /// </summary>
        int FindIndexByNearest(List<int> list, int value)
        {
            int l = 0, h = list.Count - 1;
            int res = 0;

            while (l <= h)
            {
                int mid = (l + h) >> 1;
                if (value - list[mid] >= 0)
                {
                    res = mid;
                    l = mid + 1;

                }
                else h = mid - 1;
            }
            return res;

        }
        /// <summary>
        /// Two letters at most are built: column 1, row 2 gives "B3" and column 27 gives "AB", each
        /// prefixed by the sheet name and '!'.
        /// </summary>
        string ConvertAddress(ISheet sheet, int row, int column)
        {
            int firstLetter = column / 26;
            int secondLetter = column % 26;

            return sheet.SheetName + "!" +
                    (firstLetter > 0 ? ((char)(firstLetter + 64)).ToString() : string.Empty) +
                    ((char)(secondLetter + 65)).ToString() + (row + 1).ToString();
        }
        /// <summary>
        /// Applies the cached style for the element, then stores the text as a number, date or
        /// string. Text that fails to parse is written as plain text, and empty text leaves the
        /// cell styled but without a value.
        /// </summary>
        void SetValue(TextElement textItem, ICell cell)
        {
            // The key combines the report element's hash with its style index, so cells of the
            // same element and style share one CellProperty.
            int hash = textItem.ReportElement.GetHashCode() ^ textItem.StyleIndex;
            CellProperty cp = null;
            if (!cacheCellProps.TryGetValue(hash, out cp))
                cacheCellProps.Add(hash, cp = new CellProperty(textItem, cell, styles));

            cell.CellStyle = cp.Style;

            string text = textItem.Text;
            if (text.Length == 0)
                return;

            try
            {
                switch (cp.DataType)
                {
                    case TextBox.FieldTypeEnum.Double:
                        double dVal = double.Parse(text, cp.Provider);
                        cell.SetCellValue(dVal);

                        break;
                    case TextBox.FieldTypeEnum.Date:
                        // Dates are stored as OLE automation numbers, which the date format of the
                        // cell style displays. A kept .NET pattern is parsed exactly; otherwise
                        // the culture's general parse is used.
                        DateTime dtVal = string.IsNullOrEmpty(cp.Format) ? DateTime.Parse(text, cp.Provider) : DateTime.ParseExact(text, cp.Format, cp.Provider);
                        cell.SetCellValue(dtVal.ToOADate());
                        break;
                    case TextBox.FieldTypeEnum.Decimal:
                        double decVal = double.Parse(text.Substring(0, text.Length - 1), cp.Provider) * 0.01d;
                        cell.SetCellValue(decVal);
                        break;
                    case TextBox.FieldTypeEnum.String:
                        cell.SetCellValue(text);
                        break;

                }
            }
            catch
            {
                cell.SetCellValue(text);
            }



        }

        /// <summary>
        /// Places the elements of one page on its sheet and sets the sheet's outline summary
        /// direction from the toggle groups it made.
        /// </summary>
        void Render(SinglePage page, ISheet sheet, IWorkbook workBook)
        {
            ICreationHelper helper = workBook.GetCreationHelper();

            int pageTop = page.AbsolutePageTop;
            bool rowSumsBelow = true;
            foreach (var element in page.Children)
            {
                int top = element.AbsoluteTop - pageTop;
                int left = element.AbsoluteLeft;

                // The first time a link target is drawn, its top-left cell address is recorded for
                // AssignHyperlinks.
                if (elementAdresses.ContainsKey(element) && elementAdresses[element] == null)
                {
                    int row = FindIndexByNearest(_rows, top + ELEMENT_PADDING);
                    int col = FindIndexByNearest(_cols, left + ELEMENT_PADDING);


                    elementAdresses[element] = ConvertAddress(sheet, row, col);
                }

                if (element is TextElement)
                {
                    TextElement textItem = element as TextElement;

                    // The top-left point is moved inward by the padding and the bottom-right point
                    // back by it. Merged boundaries can shift an edge by up to half the padding,
                    // and this keeps each edge inside its own cell: top 11 and bottom 30 on
                    // boundaries [0, 11, 30] both map to index 1.
                    int row1 = FindIndexByNearest(_rows, top + ELEMENT_PADDING);
                    int col1 = FindIndexByNearest(_cols, left + ELEMENT_PADDING);
                    int row2 = FindIndexByNearest(_rows, top + element.Height - ELEMENT_PADDING);
                    int col2 = FindIndexByNearest(_cols, left + element.Width - ELEMENT_PADDING);



                    if (row2 > row1 || col2 > col1)
                    {
                        CellRangeAddress cellRangeAddress = new CellRangeAddress(row1, row2, col1, col2);
                        sheet.AddMergedRegion(cellRangeAddress);
                    }

                    // The rows already exist from CreateSheet, so GetRow returns a row here rather
                    // than null.
                    ICell cell = sheet.GetRow(row1).CreateCell(col1);
                    this.SetValue(textItem, cell);

                    // Every empty cell in the merged area gets the same style, so the borders and
                    // fill cover the whole merged region.
                    if (row2 > row1 || col2 > col1)
                    {
                        ICellStyle style = cell.CellStyle;
                        for (int i = row1; i <= row2; i++)
                        {
                            IRow r = sheet.GetRow(i);
                            for (int j = col1; j <= col2; j++)
                                if (r.GetCell(j) == null)
                                {
                                    ICell c = r.CreateCell(j);
                                    c.CellStyle = style;
                                }
                        }
                    }


                    Element target;
                    // Id links are queued like bookmarks; the link's address is set by
                    // AssignHyperlinks once the target is drawn.
                    if (textItem.Action != null && textItem.Action.LinkType == ActionElement.ActionLinkEnum.Id)
                        if (idLinks.TryGetValue(textItem.Action.Value, out target))
                        {
                            IHyperlink hyperLink = helper.CreateHyperlink(HyperlinkType.Document);
                            cell.Hyperlink = hyperLink;
                            hyperElements.Add(target);
                            hyperLinks.Add(hyperLink);

                        }
                    if (textItem.IsToggle)
                    {
                        var tar = textItem.FirstToggleElement;
                        if (tar != null)
                        {
                            var last = textItem.LastToggleElement;
                            // Rows from the first toggled element through the last are grouped,
                            // unless that span is exactly the toggle cell's own rows.
                            int trow1 = FindIndexByNearest(_rows, tar.AbsoluteTop - pageTop + ELEMENT_PADDING);
                            int trow2 = FindIndexByNearest(_rows, last.AbsoluteTop - pageTop + last.Height - ELEMENT_PADDING);

                            if (trow1 != row1 || trow2 != row2)
                            {
                                // The flag turns false for good once any group starts on its
                                // toggle's row. The final setting places the summary row below the
                                // groups in that case, and above them otherwise, including when no
                                // group was made.
                                if (rowSumsBelow)
                                    rowSumsBelow = (trow1 != row1);
                                sheet.GroupRow(trow1, trow2);

                                if (ColapseElements)
                                    sheet.SetRowGroupCollapsed(trow1, true);
                            }

                        }
                    }
                }
                else if (element is ImageElement || element is ChartElement)
                {

                    int imageIndex = GetImageHandler(element, workBook);

                    if (imageIndex >= 0)
                    {
                        int row1 = FindIndexByNearest(_rows, top + ELEMENT_PADDING);
                        int col1 = FindIndexByNearest(_cols, left + ELEMENT_PADDING);
                        int row2 = FindIndexByNearest(_rows, top + element.Height - ELEMENT_PADDING);
                        int col2 = FindIndexByNearest(_cols, left + element.Width - ELEMENT_PADDING);

                        var drawing = sheet.CreateDrawingPatriarch();
                        // The anchor runs from the top-left of cell (col1, row1) to the start of
                        // (col2 + 1, row2 + 1), with zero offsets, so the picture fills the whole
                        // cell range.
                        IClientAnchor anchor = drawing.CreateAnchor(0, 0, 0, 0, col1, row1, col2 + 1, row2 + 1);
                        IPicture picture = drawing.CreatePicture(anchor, imageIndex);
                    }
                }
            }
            sheet.RowSumsBelow = !rowSumsBelow;
        }

        #region [image]
        /// <summary>
        /// Returns the workbook picture index for an image or chart. It gives -1 when an image is
        /// missing, or when the index is 0 while the workbook holds no pictures.
        /// </summary>
        int GetImageHandler(Element element, IWorkbook workBook)
        {
            int picIndex;
            ImageElement imgItem = element as ImageElement;
            if (imgItem != null)
            {


                System.Drawing.Image img = imgItem.GetImage(Rectangle.Empty, 0);
                // A missing image returns -1, so the caller skips the element.
                if (img == null)
                    return -1;

                if (pictureCache == null)
                    pictureCache = new Dictionary<int, int>();

                // The cache is keyed by the image's hash code, so the same image object is encoded
                // to PNG and added only once per workbook.
                if (!pictureCache.TryGetValue(img.GetHashCode(), out picIndex))
                {
                    System.IO.MemoryStream memStream = new System.IO.MemoryStream();
                    img.Save(memStream, System.Drawing.Imaging.ImageFormat.Png);
                    picIndex = workBook.AddPicture(memStream.ToArray(), PictureType.PNG);
                    memStream.Dispose();
                    pictureCache.Add(img.GetHashCode(), picIndex);
                }
            }
            else
            {
                ChartElement ce = element as ChartElement;
                // The size is scaled by 100/75, so a width of 150 renders at 200. The chart is
                // drawn on a bitmap and added as the PNG the picture type names.
                Bitmap bitmap = new Bitmap(Math.Max(1, (int)(element.Width * (100.0 / 75.0))), Math.Max(1, (int)(element.Height * (100.0 / 75.0))));
                CyraVex.Rendering.BitmapGraphics gr = new CyraVex.Rendering.BitmapGraphics(bitmap);
                ce.RenderChart(gr, 0, 0, bitmap.Width, bitmap.Height);
                gr.Dispose();
                System.IO.MemoryStream memStream = new System.IO.MemoryStream();
                bitmap.Save(memStream, System.Drawing.Imaging.ImageFormat.Png);
                bitmap.Dispose();
                picIndex = workBook.AddPicture(memStream.ToArray(), PictureType.PNG);
                memStream.Dispose();
            }
            return picIndex ==0 && workBook.GetAllPictures().Count == 0 ? -1 : picIndex;
        }
        /// <summary>
        /// Returns the palette index of an exact RGB match, or writes the color into the next
        /// custom slot after colorReservedIndex and returns that slot. A workbook that is not HSSF
        /// gets index 1.
        /// </summary>
        short GetColorIndex(IWorkbook wb, System.Drawing.Color color)
        {
            HSSFWorkbook hwb = wb as HSSFWorkbook;
            if (hwb != null)
            {
                HSSFPalette palette = hwb.GetCustomPalette();
                NPOI.HSSF.Util.HSSFColor hssfColor = palette.FindColor(color.R, color.G, color.B);

                if (hssfColor == null)
                {
                    palette.SetColorAtIndex(++colorReservedIndex, color.R, color.G, color.B);
                    return colorReservedIndex;
                }
                return hssfColor.Indexed;
            }
            return 1;
        }
        #endregion

        #endregion


        #region [Methods - Prepare Styles]
        /// <summary>
        /// Builds the base style of a TextStyle: font, color, wrapped text, top alignment, solid
        /// background fill and a thin border on each side whose style is not None. Border colors
        /// are read only when both border style and border color are present.
        /// </summary>
        protected virtual ICellStyle CreateCellStyle(IWorkbook workBook, TextStyle ts)
        {
            ICellStyle style = workBook.CreateCellStyle();

            IFont font = workBook.CreateFont();
            font.FontName = ts.FontFamily;
            font.FontHeightInPoints = ts.FontSize;
            if (ts.FontWeight == CyraVex.Rdl.Engine.Style.FontWeightEnum.Bold)
                font.IsBold = true;
            font.IsItalic = ts.FontStyle == CyraVex.Rdl.Engine.Style.FontStyleEnum.Italic;
            if (ts.TextDecoration == CyraVex.Rdl.Engine.Style.TextDecorationEnum.Underline)
                font.Underline = FontUnderlineType.Single;



            font.Color = GetColorIndex(workBook, ts.Color);
            style.SetFont(font);
            style.WrapText = true;
            style.VerticalAlignment = VerticalAlignment.Top;

            style.FillPattern = FillPattern.SolidForeground;
            style.FillForegroundColor = GetColorIndex(workBook, ts.BackgroundColor);

            if (ts.BorderStyle != null && ts.BorderColor != null)
            {
                CyraVex.Rdl.Engine.BorderStyle bStyle = ts.BorderStyle;
                BorderColor bColor = ts.BorderColor;
                if (bStyle.Top != CyraVex.Rdl.Engine.BorderStyle.BorderStyleEnum.None)
                {
                    style.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                    style.TopBorderColor = GetColorIndex(workBook, bColor.Top);
                }
                if (bStyle.Bottom != CyraVex.Rdl.Engine.BorderStyle.BorderStyleEnum.None)
                {
                    style.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                    style.BottomBorderColor = GetColorIndex(workBook, bColor.Bottom);
                }
                if (bStyle.Left != CyraVex.Rdl.Engine.BorderStyle.BorderStyleEnum.None)
                {
                    style.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                    style.LeftBorderColor = GetColorIndex(workBook, bColor.Left);
                }
                if (bStyle.Right != CyraVex.Rdl.Engine.BorderStyle.BorderStyleEnum.None)
                {
                    style.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                    style.RightBorderColor = GetColorIndex(workBook, bColor.Right);
                }
            }
            return style;


        }
        #endregion

        #endregion




        public string TemplatePath
        {
            get
            {
                return this.templatePath;
            }

            set
            {
                this.templatePath = value;
            }
        }
        public bool GenerateFooter
        {
            get
            {
                return this.generateFooter;
            }

            set
            {
                this.generateFooter = value;
            }
        }
        public bool GenerateHeader
        {
            get
            {
                return this.generateHeader;
            }

            set
            {
                this.generateHeader = value;
            }
        }
        public event ProgressEvaluatingDelegate ProgressEvaluating;

        public void StopEvaluation()
        {
        }
        #region [rows and cols properties]
        /// <summary>
        /// The setter stores a fifth of the value and the getter multiplies by 5, so 100 gives the
        /// default line height of 20. Integer truncation means a value of 12 reads back as 10.
        /// </summary>
        public int RowScale
        {
            get
            {
                return _lineHeight * 5;
            }
            set
            {
                _lineHeight = (int)(value * .20);
            }
        }

        /// <summary>
        /// 0.48 times the value is stored, so 100 gives the default column width of 48.
        /// </summary>
        public int ColumnScale
        {
            get
            {
                return (int)(_colWidth / 0.48);
            }
            set
            {
                _colWidth = (int)(value * 0.48);
            }
        }
        #endregion


        /// <summary>
        /// Tolerance in layout units: boundaries this close are merged, and element edges are moved
        /// inward by this much before the cell lookup.
        /// </summary>
        const int ELEMENT_PADDING = 4;



        const int SIMILAR_COLUMN_ROW = 4;



    }
}
