/*
 * Renders the pages of an evaluated report into an off-screen bitmap and copies the visible part
 * onto the control when it paints. PrepareReport builds one font per text style and splits the
 * report into pages. SetPage then draws the header, body and footer of one page into currentView,
 * covering only a band of at most 2000 report units around the scroll position. OnPaint copies the
 * visible window from that band. Scrolling past the band renders it again, at once or after a
 * short timer. Text search and link clicks move the view through GoTo, and the remembered
 * searchPointer drives both the pointer icon and the context-menu actions sent out through
 * ElementContext.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.ComponentModel;
using System.Reflection;
using CyraVex.Rdl.Engine;
using CyraVex.Rdl.Render;
using Image = System.Drawing.Image;
using CyraVex.Rendering;
using CyraVex.Resources;

namespace CyraVex.Rdl.Viewer
{
	internal class PageViewer : Control, ILocalizable
	{
		/// <summary>
		/// One brush per colour, created on first use by GetBrush and reused for every later
		/// element of that colour.
		/// </summary>
		private Dictionary<Color, Brush> brushMapper = new Dictionary<Color, Brush>();
		/// <summary>
		/// One pen per border colour. GetPen changes the width and dash style of the shared pen on
		/// each call, so a returned pen holds its settings only until the next GetPen call.
		/// </summary>
		private Dictionary<Color, Pen> penMapper = new Dictionary<Color, Pen>();
		private System.Drawing.StringFormat typographicString;
		/// <summary>
		/// Indexed like the report's StyleList. Entries for styles that are not TextStyle stay
		/// null, and DrawTextBox reads them through TextElement.StyleIndex.
		/// </summary>
		private System.Drawing.Font[] _fonts;
		internal TextRenderingHint textHint = TextRenderingHint.ClearTypeGridFit;
		/// <summary>
		/// Device pixels per report unit, at 72 units per inch; at 96 DPI both are about 1.333, so
		/// a 72-unit box spans 96 pixels before pageScale.
		/// </summary>
		private double xMult, yMult;
		private float pageScale = 1.0F;
		/// <summary>
		/// Handed to PageSpliter only inside RegeneratePages, so a new value through PageHeight
		/// takes effect at the next regeneration.
		/// </summary>
		private int pageHeight = int.MaxValue;
		private VScrollBar vScroll;
		private HScrollBar hScroll;
		private ContextMenuStrip ctxElement;

		private EvaluatedReport evaluatedReport;
		private PageSpliter pageSpliter;
		/// <summary>
		/// Holds the rendered band from pageBufferStart to pageBufferStop in scaled pixels. It is
		/// null until the first SetPage, and paint, resize and mouse code treat null as nothing to
		/// show.
		/// </summary>
		private Bitmap currentView;
		private int currentPage;
		/// <summary>
		/// Report units from the page top to the start of the body; set by RegeneratePages and
		/// added to body Y positions to get page Y positions.
		/// </summary>
		private int topPageGap;
		/// <summary>
		/// Report units from the end of the body to the page bottom; SetPage places the footer at
		/// page height minus this gap.
		/// </summary>
		private int bottomPageGap;
		/// <summary>
		/// Wheel events before this UTC instant are ignored. It moves 200 ms ahead whenever the
		/// wheel reaches a page edge, so one quick spin does not skip several pages.
		/// </summary>
		private DateTime mouseWheelCounter;
		private string toFind;
		private Pen searchPen;
		private System.Windows.Forms.Timer scrollTimer;
		/// <summary>
		/// Last search hit or right-clicked element. When SetPageForElement sets it, OffsetX holds
		/// the page index and OffsetY the element's body Y, and OnPaint and GoTo read it that way.
		/// </summary>
		private ElementInfo searchPointer;
		/// <summary>
		/// Pixel width kept free for the expand/collapse icon: 10 units times xMult plus 2, e.g. 13
		/// + 2 = 15 at 96 DPI.
		/// </summary>
		private int ICON_GAP;
		private Image collapseImage, expandImage, pointerImage, navigatorUpImage, navigatorDownImage;
		/// <summary>
		/// A value of zero or less hides the navigator button. Otherwise it is compared with
		/// NavigatorStatusEnum.Open to pick the icon, and clicks in the top-right corner switch it.
		/// </summary>
		internal int NavigatorStatus;
		/// <summary>
		/// Switched by Ctrl+Shift+E; decides whether the edit item and the separator above it show
		/// in the context menu.
		/// </summary>
		internal bool CanEditFields;

		internal PageViewer()
		{
			searchPen = new Pen(Brushes.Red, 2);

			// The control paints its whole client area itself, with no background erase. Resize
			// repaints come from OnResize's Invalidate instead of ResizeRedraw.
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, false);

			// The vertical bar counts in report units, since SetPage sets its Maximum to the page
			// height. The horizontal bar counts in bitmap pixels.
			vScroll = new VScrollBar();
			vScroll.SmallChange = 16;
			vScroll.Scroll += new ScrollEventHandler(vScroll_Scroll);
			hScroll = new HScrollBar();
			hScroll.SmallChange = 16;
			hScroll.Scroll += new ScrollEventHandler(scroll_Scroll);
			Controls.Add(vScroll);
			Controls.Add(hScroll);

			// After the scroll bars: under Mono, CreateGraphics makes the handle, which resizes.
			Graphics g = CreateGraphics();
			// Factors that convert report units to device pixels at 72 units per inch; they are
			// read once, at construction.
			xMult = g.DpiX / 72d;
			yMult = g.DpiY / 72d;
			ICON_GAP = (int)(10 * xMult) + 2;
			g.Dispose();

			// The icons are embedded resources of this assembly and are loaded through
			// Graphic.GetLocalImage.
			Assembly ass = Assembly.GetExecutingAssembly();
			expandImage = Graphic.GetLocalImage(ass, "Expand.png");
			collapseImage = Graphic.GetLocalImage(ass, "Collapse.png");
			pointerImage = Graphic.GetLocalImage(ass, "rightgreen.png");
			navigatorUpImage = Graphic.GetLocalImage(ass, "NaviUp.png");
			navigatorDownImage = Graphic.GetLocalImage(ass, "NaviDown.png");

			// Typographic format without extra padding. FitBlackBox lets glyphs overhang the
			// layout box, and Character trimming cuts text at the last character that fits.
			typographicString = new StringFormat(StringFormat.GenericTypographic);
			typographicString.FormatFlags = StringFormatFlags.FitBlackBox;
			typographicString.Trimming = StringTrimming.Character;

			// Localize and ctxElement_Opening address items by position: 0–3 expand/collapse, 5–6
			// sort, 8 edit, 10 copy, and separators at 4, 7 and 9. Each Tag holds the
			// ElementActionEnum value passed on when the item is clicked.
			ctxElement = new ContextMenuStrip();
			ctxElement.Opening += new CancelEventHandler(ctxElement_Opening);
			ctxElement.ItemClicked += new ToolStripItemClickedEventHandler(ctxElement_ItemClicked);
			ctxElement.Items.Add(new ToolStripMenuItem { Tag = ElementActionEnum.ExpandAll, Image = expandImage });
			ctxElement.Items.Add(new ToolStripMenuItem { Tag = ElementActionEnum.ExpandLevel, Image = expandImage });
			ctxElement.Items.Add(new ToolStripMenuItem { Tag = ElementActionEnum.CollapseAll, Image = collapseImage });
			ctxElement.Items.Add(new ToolStripMenuItem { Tag = ElementActionEnum.CollapseLevel, Image = collapseImage });
			ctxElement.Items.Add(new ToolStripSeparator());
			ctxElement.Items.Add(new ToolStripMenuItem { Tag = ElementActionEnum.SortAscending, Image = Graphic.GetLocalImage(ass, "sort_asc.png") });
			ctxElement.Items.Add(new ToolStripMenuItem { Tag = ElementActionEnum.SortDescending, Image = Graphic.GetLocalImage(ass, "sort_des.png") });
			ctxElement.Items.Add(new ToolStripSeparator());
			ctxElement.Items.Add(new ToolStripMenuItem { Tag = ElementActionEnum.EditText });
			ctxElement.Items.Add(new ToolStripSeparator());
			ctxElement.Items.Add(new ToolStripMenuItem { Tag = ElementActionEnum.CopyToClipboard });
			ContextMenuStrip = ctxElement;

			Localize();
		}

		/// <summary>
		/// Stops and releases the scroll timer, which exists only after a drag left the band, and
		/// the page bitmap, before the base control disposes its children.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && scrollTimer != null)
			{
				scrollTimer.Stop();
				scrollTimer.Dispose();
				scrollTimer = null;
			}
			if (disposing && currentView != null)
			{
				currentView.Dispose();
				currentView = null;
			}
			base.Dispose(disposing);
		}

		internal event PageChangedDelegate PageChanged;
		internal delegate void PageChangedDelegate(object sender);

		/// <summary>
		/// Sets currentPage to -1 so that no page counts as shown, builds fonts by style index and
		/// splits the pages. Nothing is drawn until the caller calls SetPage. With a null report
		/// only the report field and currentPage change.
		/// </summary>
		internal void PrepareReport(CyraVex.Rdl.Render.EvaluatedReport report)
		{
			currentPage = -1;
			evaluatedReport = report;
			if (evaluatedReport != null)
			{
				this._fonts = new Font[report.StyleList.Count];
				for (int i = 0; i < report.StyleList.Count; i++)
				{
					if (report.StyleList[i] is TextStyle)
					{
						TextStyle s = report.StyleList[i] as TextStyle;
						_fonts[i] = s.GetWindowsFont();
					}
				}
				RegeneratePages();
			}
		}

		/// <summary>
		/// Splits the report again using the current expand/collapse state and pageHeight, and
		/// caches the header and footer gaps. It draws nothing itself; callers follow it with
		/// SetPage or GoTo.
		/// </summary>
		internal void RegeneratePages()
		{
			if (evaluatedReport != null)
			{
				pageSpliter = new PageSpliter(evaluatedReport, pageHeight);
				topPageGap = pageSpliter.Header.BodyHeight + pageSpliter.TopMargin;
				bottomPageGap = pageSpliter.Footer.BodyHeight + pageSpliter.BottomMargin;
			}
			else pageSpliter = null;
		}

		internal int PageHeight
		{
			get { return pageHeight; }
			set { pageHeight = value; }
		}

		internal int CurrentPage
		{
			get { return currentPage; }
			set { currentPage = value; }
		}

		internal int PageCount
		{
			get 
			{
				if (pageSpliter == null) return 0;
				return pageSpliter.Pages.Count;
			}
		}

		/// <summary>
		/// A new scale goes through SetPage(int), so the page is drawn again from the top and the
		/// search pointer is cleared.
		/// </summary>
		internal float PageScale
		{
			get { return pageScale; }
			set
			{
				if (pageScale != value)
				{
					pageScale = value;
					SetPage(currentPage);
				}
			}
		}

		internal EvaluatedReport EvaluatedReport { get { return evaluatedReport; } }

		internal PageSpliter PageSpliter { get { return pageSpliter; } }

		/// <summary>
		/// Defers the drawing: the next OnPaint renders the buffer at the current scroll position
		/// instead of painting, and the invalidation from that render brings the paint that shows
		/// it.
		/// </summary>
		internal void SetPage()
		{
			enforceDraw = true;
			Invalidate();
		}
		private bool enforceDraw;

		/// <summary>
		/// Clears the search pointer before showing the page from its top.
		/// </summary>
		internal void SetPage(int pageNumber)
		{
			searchPointer = null;
			SetPage(pageNumber, 0);
		}

		/// <summary>
		/// Main renderer. The page index is clamped to the valid range, so -1 becomes 0 and too
		/// large a value becomes the last page. The scroll position is clamped to [0, height −
		/// LargeChange]. Globals are set before the header and footer recompute their dynamic
		/// content.
		/// </summary>
		internal void SetPage(int pageNumber, int scrollPosition)
		{
			if (pageSpliter == null) return;
			if (pageNumber < 0) pageNumber = 0;
			if (pageNumber >= pageSpliter.Pages.Count) pageNumber = pageSpliter.Pages.Count - 1;
			currentPage = pageNumber;

			Report report = evaluatedReport.Report;
			report.Globals.PageNumber = currentPage + 1;
			report.Globals.TotalPages = pageSpliter.Pages.Count;

			SinglePage sp = pageSpliter.Pages[currentPage];
			Size sz = pageSpliter.PageSize(sp);

			// Example: a 3000-unit page at scroll 1200 gives bufferHeight 2000, start 1200 − 500 =
			// 700 and stop 2700. An 800-unit page keeps its full height, and the start is clamped
			// to 0.
			int bufferHeight = sz.Height > 2000? 2000: sz.Height;
			if (scrollPosition > sz.Height - vScroll.LargeChange) scrollPosition = sz.Height - vScroll.LargeChange;
			if (scrollPosition < 0) scrollPosition = 0;
			pageBufferStart = scrollPosition - (int)(bufferHeight * 0.25);
			if (pageBufferStart < 0) pageBufferStart = 0;
			pageBufferStop = pageBufferStart + bufferHeight;

			// Bitmap size in pixels, scaled by DPI and pageScale. The old bitmap is reused when
			// the size matches; otherwise it is disposed and replaced.
			int w = (int)(sz.Width * xMult * pageScale);
			int h = (int)((pageBufferStop - pageBufferStart) * yMult * pageScale);
			if (currentView == null || currentView.Width != w || currentView.Height != h)
			{
				if (currentView != null) currentView.Dispose();
				currentView = new Bitmap(w, h, PixelFormat.Format32bppPArgb);
			}

			Graphics g = Graphics.FromImage(currentView);
			// Drawing code applies xMult itself, and this transform adds pageScale on top of it.
			g.FillRectangle(pageSpliter.PageColor, 0, 0, w, h);
			g.TextRenderingHint = textHint;
			if (pageScale != 1) g.ScaleTransform(pageScale, pageScale);

			int offsetX = pageSpliter.LeftMargin;
			int offsetY = pageSpliter.TopMargin;

			PageHeaderFooter ph = report.PageHeader;
			// The header is skipped on the first page without PrintOnFirstPage and on the last
			// page without PrintOnLastPage. A single-page report counts as both.
			if (ph != null && (pageNumber != 0 || ph.PrintOnFirstPage) && (pageNumber + 1 != pageSpliter.Pages.Count || ph.PrintOnLastPage))
			{
				pageSpliter.Header.RecomputeDynamics();
				DrawPage(g, pageSpliter.Header, offsetX, offsetY, h);
			}

			// The body starts at topPageGap. DrawPage subtracts pageBufferStart from every offset,
			// so only the buffered band lands in the bitmap.
			offsetY = topPageGap;
			DrawPage(g, sp, offsetX, offsetY, h);

			offsetY = sz.Height - bottomPageGap;
			PageHeaderFooter pf = report.PageFooter;
			if (pf != null && (pageNumber != 0 || pf.PrintOnFirstPage) && (pageNumber + 1 != pageSpliter.Pages.Count || pf.PrintOnLastPage))
			{
				pageSpliter.Footer.RecomputeDynamics();
				DrawPage(g, pageSpliter.Footer, offsetX, offsetY, h);
			}

			g.Dispose();
			// OnResize uses the new Maximum to set LargeChange and scrollbar visibility, then
			// invalidates. PageChanged fires last, after the page is fully drawn.
			vScroll.Maximum = sz.Height;
			vScroll.Value = scrollPosition;
			hScroll.Maximum = w - 1;
			OnResize(null);
			if (PageChanged != null) PageChanged(this);
		}

		/// <summary>
		/// Empty text ends the search and redraws at the current scroll. Otherwise the search
		/// starts just past the last hit, or from the top when there is none, and steps pages by
		/// searchDirection. Each later page starts at -1 going forward or at int.MaxValue going
		/// back, so all its elements qualify. Without a match the view stays as it is.
		/// </summary>
		internal void GoTo(string textToFind, int searchDirection)
		{
			int pageNumber = currentPage;
			Element match = null;
			if (string.IsNullOrEmpty(textToFind)) textToFind = null;
			if (textToFind != toFind) toFind = textToFind;
			if (toFind != null)
			{
				int relativePosition = searchPointer != null? searchPointer.OffsetY + searchDirection: -1;
				do
				{
					if ((match = SearchPage(pageNumber, searchDirection, relativePosition)) != null) break;
					relativePosition = searchDirection > 0 ? -1 : int.MaxValue;
					pageNumber += searchDirection;
				}
				while (pageNumber >= 0 && pageNumber < PageCount);
				if (match != null) GoTo(match, false);
				else pageNumber = currentPage;
			}
			else
			{
				SetPage(pageNumber, vScroll.Value);
				Invalidate();
			}
		}

		/// <summary>
		/// Checks only the page's Children, not LargeElements, with a case-insensitive ordinal
		/// substring match. Going forward it returns the first text child whose page Y is strictly
		/// above relativePosition; going back, the last one strictly below.
		/// </summary>
		private Element SearchPage(int pageNumber, int searchDirection, int relativePosition)
		{
			SinglePage sp = pageSpliter.Pages[pageNumber];
			int last = sp.Children.Count - 1;
			if (searchDirection > 0)
			{
				for (int i = 0; i <= last; i++)
				{
					TextElement te = sp.Children[i] as TextElement;
					if (te != null && te.Text.IndexOf(toFind, 0, StringComparison.OrdinalIgnoreCase) >= 0 && sp.ChildrenOnPageY[i] > relativePosition)
						return te;
				}
			}
			else
			{
				for (int i = last; i >= 0; i--)
				{
					TextElement te = sp.Children[i] as TextElement;
					if (te != null && te.Text.IndexOf(toFind, 0, StringComparison.OrdinalIgnoreCase) >= 0 && sp.ChildrenOnPageY[i] < relativePosition)
						return te;
				}
			}
			return null;
		}

		/// <summary>
		/// Follows first children down to a leaf or an empty container, which is the form in which
		/// elements appear in the page lists.
		/// </summary>
		private Element CorrectToVisualElement(Element element)
		{
			while (element != null)
			{
				CyraVex.Rdl.Render.Container ct = element as CyraVex.Rdl.Render.Container;
				if (ct == null || ct.Children.Count == 0) return element;
				element = ct.Children[0];
			}
			return element;
		}

		/// <summary>
		/// A hidden element is made visible and the pages are split again; if it is still hidden,
		/// the nearest visible ancestor is used. The element is looked up first in each page's
		/// Children and then in its LargeElements, and the view scrolls to the first match. If it
		/// is not found, nothing changes.
		/// </summary>
		internal void GoTo(Element element, bool enforcePage)
		{
			if (!element.IsVisible)
			{
				element.EnforceVisible();
				currentPage = -1;
				RegeneratePages();
				for (; element != null; element = element.Parent)
				{
					if (element.IsVisible) break;
				}
			}

			element = CorrectToVisualElement(element);
			for (int p = 0; p < pageSpliter.Pages.Count; p++)
			{	
				SinglePage sp = pageSpliter.Pages[p];
				List<Element> list = sp.Children;
				for (int c = 0; c < list.Count; c++)
				{
					if (element == list[c])
					{
						SetPageForElement(element, p, sp.ChildrenOnPageY[c]);
						return;
					}
				}

				list = sp.LargeElements;
				for (int lh = 0; lh < list.Count; lh++)
				{
					if (element == list[lh])
					{
						SetPageForElement(element, p, sp.LargeElementsY[lh]);
						return;
					}
				}
			}
		}

		/// <summary>
		/// The current scroll is kept when the element is already on this page, at least 16 pixels
		/// from the top and 32 from the bottom. Example: Y 500, gap 40, yMult 1.333, scroll 0 gives
		/// an offset of 720; with a 600-pixel control that exceeds 568, so the scroll becomes 524.
		/// </summary>
		private void SetPageForElement(Element element, int pageNumber, int elementYPosition)
		{
			int scrollPosition = currentPage == pageNumber? vScroll.Value: 0;
			int offset = (int)((elementYPosition + topPageGap - scrollPosition) * yMult * pageScale);
			if (offset < 16 || offset > Height - 32)
			{
				scrollPosition = elementYPosition + topPageGap - 16;
				if (scrollPosition < 0) scrollPosition = 0;
			}

			searchPointer = new ElementInfo { Item = element, OffsetX = pageNumber, OffsetY = elementYPosition };

			// Aims 32 units left of the element, and moves only when that point lies left of the
			// view or beyond three quarters of its width.
			int hPos = (int)((element.AbsoluteLeft - 32) * xMult * pageScale);
			bool forceMove = hPos < hScroll.Value || hPos > hScroll.Value + Width * 0.75;
			if (hPos >= hScroll.Maximum - hScroll.LargeChange) hPos = hScroll.Maximum - hScroll.LargeChange;
			if (hPos < 0) hPos = 0;
			if (forceMove) hScroll.Value = hPos;

			SetPage(pageNumber, scrollPosition);
			Invalidate();
		}			

		private Brush GetBrush(Color color)
		{
			Brush brush;
			if (!brushMapper.TryGetValue(color, out brush))
				brushMapper[color] = brush = new SolidBrush(color);
			return brush;
		}

		/// <summary>
		/// The dash style comes from the top border, and a negative value means no line, so null is
		/// returned. The colour and width come from the bottom border.
		/// </summary>
		private Pen GetPen(BoxStyle style)
		{
			int dashStyle = (int)style.BorderStyle.Top;
			if (dashStyle < 0) return null;

			Color c = style.BorderColor.Bottom; // Use BORDER BOTTOM as the default color & width for line elements
			Pen pen;
			if (!penMapper.TryGetValue(c, out pen))
				penMapper[c] = pen = new Pen(c);

			int w = style.BorderWidth.Bottom;
			if (w != pen.Width)
				pen.Width = w;

			pen.DashStyle = (DashStyle)dashStyle;
			return pen;
		}

		/// <summary>
		/// Vertical text is rotated −90° around the bottom-left corner with width and height
		/// swapped, so it runs bottom to top. Save/Restore brings back the pageScale transform
		/// afterwards.
		/// </summary>
		private void DrawTextBox(Graphics g, TextElement element, Rectangle rect)
		{
			TextStyle st = element.Style as TextStyle;
			typographicString.Alignment = (StringAlignment)element.TextAlign;
			typographicString.LineAlignment = (StringAlignment)st.VerticalAlign;

			if (st.WritingMode == Style.WritingModeEnum.lr_tb) // Horizontal
				g.DrawString(element.Text, _fonts[element.StyleIndex], GetBrush(st.Color), rect, typographicString);
			else
			{											// Vertical
				System.Drawing.Drawing2D.GraphicsState sg = g.Save();
				g.TranslateTransform(rect.Left, rect.Bottom);
				g.RotateTransform(-90);
				g.DrawString(element.Text, _fonts[element.StyleIndex], GetBrush(st.Color), new RectangleF(0, 0, rect.Height, rect.Width), typographicString);
				g.Restore(sg);
			}
		}

        /// <summary>
        /// page_column holds the index at which a new column begins and cut_offsetY resets to 0.
        /// The repeated items of a flow container are drawn stacked from the column top, and
        /// cut_offsetY pushes later content down by their height.
        /// </summary>
        private void DrawLargeElements(Graphics canvas, SinglePage page, int offsetX, int offsetY)
        {
			// setup and verifications
			int page_column = 0;
			int cut_offsetY = 0;
            for (int n = 0; n < page.LargeElements.Count; n++)
			{
				// Next page column
				if (page_column == n)
				{
					cut_offsetY = 0;
					page_column = page.GetNextPageColumn(page_column);
				}

				// get Y position of current ELEMENT ON PAGE
                Element element = page.LargeElements[n];
				int elementOnPageY = page.LargeElementsY[n];
				int offset_top = 0;
				if (elementOnPageY < cut_offsetY)
				{
					offset_top = cut_offsetY;
					elementOnPageY = cut_offsetY;
				}

				// Duplicate repeat items
				if (element.IsFlowContainer)
				{
					FlowContainer dc = element as FlowContainer;
					if (dc.RepeatList != null)
					{
						foreach (Element repeated_item in dc.RepeatList)
						{
							RecursiveDrawing(canvas, repeated_item, offsetX, offsetY + cut_offsetY);
							cut_offsetY += repeated_item.Height;
						}
					}
				}
				
				// check if element must be cut
				int tmpHeight = page.LargeElementsY[n] + element.Height + cut_offsetY - offset_top;
				if (tmpHeight > page.BodyHeight)
					tmpHeight = page.BodyHeight;

				// Draw element
				if (elementOnPageY < tmpHeight)
				{
					int left = element.AbsoluteLeft + offsetX;
					int right = left + element.Width;
					DrawElement(canvas, element, left, elementOnPageY + offsetY, right, tmpHeight + offsetY);
					DrawBorder(canvas, element, left, elementOnPageY + offsetY, right, tmpHeight + offsetY);
				}
            }
        }

		/// <summary>
		/// Children are placed by Top relative to the parent's drawn top but by AbsoluteLeft
		/// horizontally; hidden children and their subtrees are skipped.
		/// </summary>
		private void RecursiveDrawing(Graphics canvas, Element element, int offsetX, int offsetY)
		{
			int left = element.AbsoluteLeft + offsetX;
			int top = element.Top + offsetY;
			DrawElement(canvas, element, left, top, left + element.Width, top + element.Height);
			DrawBorder(canvas, element, left, top, left + element.Width, top + element.Height);

			CyraVex.Rdl.Render.Container ct = element as CyraVex.Rdl.Render.Container;
			if (ct != null)
			{
				foreach (Element e in ct.Children)
				{
					if (!e.IsVisible) continue;
					RecursiveDrawing(canvas, e, offsetX, top);
				}
			}
		}

		/// <summary>
		/// Bounds of the buffered band in report units, set by SetPage and read by DrawPage and the
		/// scroll handlers.
		/// </summary>
		private int pageBufferStart, pageBufferStop;

		/// <summary>
		/// Large elements come first. Then two passes: every fill and content, followed by every
		/// non-line border, so a later fill cannot cover an earlier border. Elements wholly outside
		/// the band are skipped. Borders are cut at the band bottom; contents are cut there only
		/// for containers.
		/// </summary>
		private void DrawPage(Graphics canvas, SinglePage page, int offsetX, int offsetY, int heightLimit)
		{
			offsetY -= pageBufferStart;
			DrawLargeElements(canvas, page, offsetX, offsetY);
			int height = pageBufferStop - pageBufferStart;

            for (int n = 0; n < page.Children.Count; n++)
            {
                Element element = page.Children[n];
				int top = page.ChildrenOnPageY[n]+offsetY;
                int bottom = top + element.Height;
                if (bottom <= 0 || top > height)
                    continue;
                if (bottom > height && element.IsContainer) bottom = height;
                int left = element.AbsoluteLeft + offsetX;
				int right = left + element.Width;
                DrawElement(canvas, element, left, top, right, bottom);
            }

			for (int n = 0; n < page.Children.Count; n++)
			{
				Element element = page.Children[n];
				if (element.IsLine) continue;
				int top = page.ChildrenOnPageY[n] + offsetY;
				int bottom = top + element.Height;
				if (bottom <= 0 || top > height)
					continue;
				if (bottom > height) bottom = height;
				int left = element.AbsoluteLeft + offsetX;
				int right = left + element.Width;
				DrawBorder(canvas, element, left, top, right, bottom);
			}
        }

		/// <summary>
		/// target is the outer box in pixels and margined is the box inside the padding. When h is
		/// not positive, margined keeps target's height. Flow containers draw nothing themselves.
		/// </summary>
		private void DrawElement(Graphics canvas, Element element, int left, int top, int right, int bottom)
		{
			if (element.IsFlowContainer) return;

			BoxStyle style = element.Style as BoxStyle;
			if (style == null) return;

			int x0 = (int)(left * xMult);
			int y0 = (int)(top * yMult);
			int w = (int)(right * xMult) - x0;
			int h = (int)(bottom * yMult) - y0;
			Rectangle target = new Rectangle(x0, y0, w, h);

			x0 = (int)((left + style.PaddingLeft) * xMult);
			y0 = (int)((top + style.PaddingTop) * yMult);
			w = (int)((right - style.PaddingRight) * xMult) - x0;
			if (h > 0) h = (int)((bottom - style.PaddingBottom) * yMult + 0.9) - y0; // Arredonda para cima
			Rectangle margined = new Rectangle(x0, y0, w, h);

			if (element is LineElement)
			{	// Desenha a linha
				Pen pen = GetPen(element.Style);
				if (pen != null)
				{
					// An inverted line runs from bottom-left to top-right instead of from top-left
					// to bottom-right.
					if (element.IsInverted) canvas.DrawLine(pen, x0, y0 + h, x0 + w, y0);
					else canvas.DrawLine(pen, x0, y0, x0 + w, y0 + h);
				}
			}
			else
			{
				// Desenha o fundo
				Color back = style.BackgroundColor;
				if (back != Color.Transparent) // BACKGROUND
					canvas.FillRectangle(GetBrush(back), target);
			}

			TextElement te = element as TextElement;
			if (te != null)
			{
				// A toggle's text box is moved right until the left padding is at least ICON_GAP,
				// and the icon is drawn in that gap; the collapse icon shows while the element is
				// open.
				if (te.IsToggle)
				{
					int deltaX = margined.X - target.X;
					if (deltaX < ICON_GAP)
					{
						deltaX = ICON_GAP - deltaX;
						margined.X += deltaX;
						margined.Width -= deltaX;
					}
					canvas.DrawImageUnscaled(element.IsOpen ? collapseImage: expandImage, margined.X - ICON_GAP + 1, margined.Y);
				}

				// Desenha o texto
				DrawTextBox(canvas, te, margined);

				// Desenha o marcador da busca
				if (toFind != null && te.Text.IndexOf(toFind, 0, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					canvas.DrawRectangle(searchPen, target);
				}
			}
			else if (element is ChartElement)
			{	// Desenha o gráfico
				// The chart draws straight onto currentView through BitmapGraphics, without
				// canvas's scale transform, so pageScale is applied to its coordinates here.
				ChartElement ce = element as ChartElement;
				BitmapGraphics bg = new BitmapGraphics(currentView);
				ce.RenderChart(bg, (int)(margined.Left * pageScale), (int)(margined.Top * pageScale), (int)(margined.Width * pageScale), (int)(margined.Height * pageScale));
			}
			else if (element is ImageElement)
			{	// Desenha a imagem
				ImageElement ie = element as ImageElement;
				// Without an image, a named picture still shows a grey frame.
				Image image = ie.GetImage(margined, xMult);
				if (image != null)
				{
					canvas.DrawImage(image, ie.CalculateRectangle(image, margined, xMult, yMult));
				}
				else if (!string.IsNullOrEmpty(ie.PictureName))
					canvas.DrawRectangle(Pens.DimGray, margined);
			}
		}

		/// <summary>
		/// Uses the same pixel conversion as DrawElement's outer box; elements without BorderWidth
		/// get no border.
		/// </summary>
		private void DrawBorder(Graphics canvas, Element element, int left, int top, int right, int bottom)
		{
			if (element.IsFlowContainer) return;

			BoxStyle style = element.Style as BoxStyle;
			if (style == null || style.BorderWidth == null) return;

			int x0 = (int)(left * xMult);
			int y0 = (int)(top * yMult);
			int w = (int)(right * xMult) - x0;
			int h = (int)(bottom * yMult) - y0;
			Rectangle target = new Rectangle(x0, y0, w, h);

			Render.Drawing.DrawBorder(canvas, target, style, xMult, yMult);
		}

		/// <summary>
		/// X adds the horizontal scroll in pixels before converting to units. Y converts first and
		/// then adds the vertical scroll in units. Example: pt.Y 400, yMult 1.333, scale 1, scroll
		/// 300, gap 50 gives 300 + 300 − 50 = 550.
		/// </summary>
		private ElementInfo GetElementInfo(System.Drawing.Point pt)
		{
			SinglePage sp = pageSpliter.Pages[currentPage];
			int x = (int)((pt.X + hScroll.Value) / (xMult * pageScale)) - pageSpliter.LeftMargin;
			int y = (int)(pt.Y / (yMult * pageScale)) + vScroll.Value - topPageGap;

			return pageSpliter.GetElementInfo(sp, x, y);
		}

		/// <summary>
		/// Accepts only absolute URIs that are neither file nor UNC paths; url is null whenever
		/// false is returned.
		/// </summary>
		private static bool TryGetLinkUrl(string value, out Uri url)
		{
			if (!Uri.TryCreate(value, UriKind.Absolute, out url)) return false;
			if (url.IsFile || url.IsUnc)
			{
				url = null;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Linear scan that returns the first element with the exact id, or null.
		/// </summary>
		private Element FindLinkId(string idLink)
		{
			List<KeyValuePair<string, Element>> idLinks = evaluatedReport.Report.IdLinks;
			if (idLinks != null)
			{
				foreach(KeyValuePair<string, Element> kvp in idLinks)
					if (kvp.Key == idLink) return kvp.Value;
			}
			return null;
		}

		#region Control draw

		/// <summary>
		/// A paint requested by SetPage() only renders the buffer; SetPage ends in an Invalidate
		/// that brings the real paint.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (enforceDraw)
			{
				SetPage(currentPage, vScroll.Value);
				enforceDraw = false;
				return;
			}

			Graphics screenCanvas = e.Graphics;
			if (currentView != null)
			{
				int w = vScroll.Left;
				int h = hScroll.Top;
				// Bitmap row matching the scroll position. Example: scroll 1200, buffer start 700,
				// yMult 1.333 gives row 666, clamped so that the window fits inside the bitmap.
				int windowTop = (int)((vScroll.Value - pageBufferStart) * yMult * pageScale);
				if (windowTop + h > currentView.Height) windowTop = currentView.Height - h;
				if (windowTop < 0) windowTop = 0;

				Rectangle window = new Rectangle(0, 0, w, h);
				Rectangle buffer = new Rectangle(hScroll.Value, windowTop, w, h);
				screenCanvas.DrawImage(currentView, window, buffer, GraphicsUnit.Pixel);
				if (searchPointer != null && searchPointer.OffsetX == currentPage)
				{
					// The pointer sits at the left edge, 12 pixels above the hit's row, and only
					// on the page where the hit lies.
					screenCanvas.DrawImage(pointerImage, 0, (int)((searchPointer.OffsetY + topPageGap - vScroll.Value) * yMult * pageScale) - 12);
				}

				// Apaga o quadrado no canto inferior direito
				if (vScroll.Visible && hScroll.Visible) screenCanvas.FillRectangle(SystemBrushes.Control, w, h, 20, 20);

				// Faixa a direita
				w -= currentView.Width;
				// Paints white any space right of the page, up to the scrollbar. When there is
				// none, w becomes 0 so the bottom strip runs the full width.
				if (w > 0) screenCanvas.FillRectangle(Brushes.White, vScroll.Left - w, 0, w, h);
				else w = 0;

				// Faixa embaixo
				int bottomGap = h - currentView.Height;
				if (bottomGap > 0) screenCanvas.FillRectangle(Brushes.White, 0, h - bottomGap, vScroll.Left - w, bottomGap);

				// The navigator icon sits at the top right, left of the vertical scrollbar when
				// that is shown.
				if (NavigatorStatus > 0)
					screenCanvas.DrawImage(NavigatorStatus == (int)NavigatorStatusEnum.Open ? navigatorDownImage : navigatorUpImage, Width - 27 - (vScroll.Visible ? vScroll.Width : 0), 0);
			}
			else
			{
				screenCanvas.FillRectangle(Brushes.White, 0, 0, Width, Height);
			}
		}

		/// <summary>
		/// A bar is shown only when the page overflows in its direction. The vertical check comes
		/// first, and the horizontal check uses the width left after it. Vertical LargeChange is
		/// three quarters of the visible height divided by pageScale, e.g. 800 → 600 at scale 1.
		/// Values are then pulled back inside Maximum − visible size.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if (currentView != null)
			{
				int w = vScroll.Width;
				int h = hScroll.Height;
				int width = Width;
				int height = Height;

				if (currentView.Height < height) w = 0;
				width -= w;
				if (width < 0) width = 0;

				if (currentView.Width < width) h = 0;
				height -= h;
				if (height < 0) height = 0;

				// Visible is assigned only when it changes.
				if (hScroll.Visible != h > 0) hScroll.Visible = h > 0;
				if (vScroll.Visible != w > 0) vScroll.Visible = w > 0;

				vScroll.SetBounds(width, 0, 0, height, BoundsSpecified.X | BoundsSpecified.Height);
				hScroll.SetBounds(0, height, width, 0, BoundsSpecified.Y | BoundsSpecified.Width);
				hScroll.LargeChange = width;

				height = (int)(height * (3.0/(4.0 * pageScale)));
				vScroll.LargeChange = height;

				// Ajusta o caso haja algoritmo que o scroll vertical suma ao encolher
				h = vScroll.Maximum - height;
				if (h < 0) h = 0;
				if (h < vScroll.Value) vScroll.Value = h;

				// Ajusta o caso haja algoritmo que o scroll horizontal suma ao encolher
				w = hScroll.Maximum - width;
				if (w < 0) w = 0;
				if (w < hScroll.Value) hScroll.Value = w;

				Invalidate();
			}
			else
			{
				vScroll.Visible = false;
				hScroll.Visible = false;
			}
		}

		/// <summary>
		/// Only the left button acts. A click on the navigator corner switches its state and raises
		/// the matching navigator action. Then the toggle icon is tested, and after that link
		/// actions.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (currentView == null || e.Button != MouseButtons.Left) return;

			if (NavigatorStatus > 0 && e.Y < 14 && e.X >= Width - 25 - (vScroll.Visible ? vScroll.Width : 0))
			{
				NavigatorStatus = NavigatorStatus == (int)NavigatorStatusEnum.Open ? (int)NavigatorStatusEnum.Hidden : (int)NavigatorStatusEnum.Open;
				ElementContext(this, null, NavigatorStatus == (int)NavigatorStatusEnum.Open ? ElementActionEnum.CollapseNavigator : ElementActionEnum.ExpandNavigator);
				return;
			}

			ElementInfo target = GetElementInfo(e.Location);
			TextElement te = target.Item as TextElement;
			if (te != null)
			{
				// Toggle hit box: max(PaddingLeft, 12) − OffsetX must fall in (2, 12] and OffsetY
				// − PaddingTop in [0, 9]. With Ctrl held the whole subtree follows. The pages are
				// split again and GoTo keeps the element in view.
				int left = te.Style.PaddingLeft;
				if (left < 12) left = 12;
				left = left - target.OffsetX;
				int top = target.OffsetY - te.Style.PaddingTop;
				if (te.IsToggle && left > 2 && top <= 9 && left <= 12 && top >= 0) // Clicou no toggle
				{
					te.IsOpen = te.IsClose;
					if ((ModifierKeys & Keys.Control) == Keys.Control)
						evaluatedReport.BodyContainer.ToggleTree(te, te.IsOpen);
					RegeneratePages();
					GoTo(te, true);
					return;
				}
			}

			if (target.Item != null && target.Item.IsAction)
			{
				// Pega o corpo da ação
				ActionElement ae = te != null? te.Action: (target.Item as ImageElement).Action;

				// Processa a ação
				switch (ae.LinkType)
				{
					case ActionElement.ActionLinkEnum.Id:
						Element link = FindLinkId(ae.Value);
						if (link != null) GoTo(link, false);
						break;

					// Opens the link's absolute URI through Process.Start, leaving the handler to
					// the system.
					case ActionElement.ActionLinkEnum.Url:
						Uri url;
						if (TryGetLinkUrl(ae.Value, out url)) Process.Start(url.AbsoluteUri);
						break;

					case ActionElement.ActionLinkEnum.Action:
						if (ElementContext != null) ElementContext(this, target, ElementActionEnum.DrillThroughDocument);
						break;
				}
			}
		}

		/// <summary>
		/// Shows the hand cursor over action elements, assigning Cursor only when it changes.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (currentView == null) return;

			ElementInfo target = GetElementInfo(e.Location);
			if (target.Item != null && target.Item.IsAction)
			{
				if (this.Cursor != Cursors.Hand) this.Cursor = Cursors.Hand;
			}
			else
				if (this.Cursor != Cursors.Default) this.Cursor = Cursors.Default;

		}

		/// <summary>
		/// Each standard notch (delta 120) moves 120 × LargeChange × 0.0005 units, i.e. 36 with
		/// LargeChange 600. At the bottom limit the next page opens at its top; at 0 the previous
		/// page opens at int.MaxValue, which SetPage clamps to its bottom. The final call acts as
		/// an end of scroll, so the buffer is rendered again at once when needed.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			DateTime current = DateTime.UtcNow;
			if (current < mouseWheelCounter) return;
			
			int initial = vScroll.Value;
			int newPosition = initial - (int)(e.Delta * vScroll.LargeChange * 0.0005);
			int limit = vScroll.Maximum - vScroll.LargeChange;
			if (limit < 0) limit = 0;

			if (newPosition >= limit) 
			{
				mouseWheelCounter = current.AddMilliseconds(200.0);
				if (initial == limit && currentPage + 1 < pageSpliter.Pages.Count)
					SetPage(currentPage + 1, 0);
				else
					vScroll.Value = limit;
			}
			else if (newPosition <= 0) 
			{
				mouseWheelCounter = current.AddMilliseconds(200.0);
				if (initial == 0 && currentPage > 0)
					SetPage(currentPage - 1, int.MaxValue);
				else
					vScroll.Value = 0;
			}
			else vScroll.Value = newPosition;

			vScroll_Scroll(null, null);
		}

		/// <summary>
		/// PageDown and PageUp move one page, and SetPage clamps them at the ends. F12 switches
		/// between ClearType and antialiased text and renders again. E is handled here with or
		/// without modifiers.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Next:
					SetPage(currentPage + 1);
					break;

				case Keys.Prior:
					SetPage(currentPage - 1);
					break;

				case Keys.F12:
					textHint = textHint == TextRenderingHint.AntiAliasGridFit ? TextRenderingHint.ClearTypeGridFit : TextRenderingHint.AntiAliasGridFit;
					SetPage(currentPage);
					break;

				case Keys.E:
					if (e.Control && e.Shift)
					{
						CanEditFields = !CanEditFields;
						break;
					}
					break;

				default:
					base.OnKeyDown(e);
					break;
			}
		}

		#endregion

		#region Scrollbars events

		/// <summary>
		/// Horizontal moves only need a repaint, since the buffer holds the full page width.
		/// </summary>
		private void scroll_Scroll(object sender, ScrollEventArgs e)
		{
			Invalidate();
		}

		/// <summary>
		/// Inside the band a repaint is enough. Outside it, a drag starts a 500 ms timer, while an
		/// end of scroll, or a null event from the wheel, renders at once. Focus is taken so that
		/// wheel and key input reach this control.
		/// </summary>
		private void vScroll_Scroll(object sender, ScrollEventArgs e)
		{
			Boolean atEnd = e == null || e.Type == ScrollEventType.EndScroll;
			int newPosition = e == null ? vScroll.Value : e.NewValue;
			int newPositionEnd = newPosition + vScroll.LargeChange - 1;

			if (newPosition < pageBufferStart || newPositionEnd > pageBufferStop)
			{
				if (!atEnd) 
				{
					if (scrollTimer == null)
					{
						scrollTimer = new System.Windows.Forms.Timer();
						scrollTimer.Interval = 500; // 500 milliseconds
						scrollTimer.Tick += new EventHandler(ScrollTimer_Tick);
					}
					scrollTimer.Enabled = true;
				}
				if (atEnd) SetPage(currentPage, newPosition);
			}
			else Invalidate();
			if (!Focused) Focus();
		}

		/// <summary>
		/// One-shot timer: it renders again if the view is still outside the band, then turns
		/// itself off.
		/// </summary>
		private void ScrollTimer_Tick(object sender, EventArgs e)
		{
			int newPosition = vScroll.Value;
			int newPositionEnd = newPosition + vScroll.LargeChange - 1;
			if (newPosition < pageBufferStart || newPositionEnd > pageBufferStop)
				SetPage(currentPage, newPosition);
			scrollTimer.Enabled = false;
		}

		#endregion

		#region Context menus

		/// <summary>
		/// Opposite actions share a magnitude with opposite signs.
		/// </summary>
		internal enum ElementActionEnum
		{
			SortAscending = 1,
			SortDescending = -1,
			ExpandLevel = 2,
			CollapseLevel = -2,
			ExpandAll = 3,
			CollapseAll = -3,
			ExpandNavigator = 4,
			CollapseNavigator = -4,
			DrillThroughDocument = 5,
			CopyToClipboard = 6,
			EditText = 7
		}

		internal delegate void ElementContextDelegate(object sender, ElementInfo element, ElementActionEnum action);
		internal event ElementContextDelegate ElementContext;

		/// <summary>
		/// Sends the clicked item's Tag action for the element stored by ctxElement_Opening.
		/// </summary>
		private void ctxElement_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (searchPointer != null)
				ElementContext(this, searchPointer, (ElementActionEnum)e.ClickedItem.Tag);
		}

		/// <summary>
		/// The menu opens only over text elements. Expand/collapse needs a toggle, and sorting
		/// needs the report's approval. The element becomes searchPointer so that ItemClicked
		/// targets it, and the edit entries follow CanEditFields.
		/// </summary>
		private void ctxElement_Opening(object sender, CancelEventArgs e)
		{
			if (currentView == null) return;

			ElementInfo pointer = GetElementInfo(PointToClient(Cursor.Position));
			if (pointer == null)
			{
				e.Cancel = true;
				return;
			}

			Element selected = pointer.Item;
			TextElement te = selected as TextElement;

			if (te == null)
			{
				e.Cancel = true;
				return;
			}

			ToolStripItemCollection options = ctxElement.Items;
			Boolean isToggle = te != null && te.IsToggle;
			options[0].Enabled = options[1].Enabled = options[2].Enabled = options[3].Enabled = isToggle;

			Boolean ordered = evaluatedReport.Report.CheckSortUsability(selected);
			options[5].Enabled = options[6].Enabled = ordered;

			searchPointer = pointer;
			options[7].Visible = options[8].Visible = CanEditFields;
		}

		/// <summary>
		/// Sets the texts by position in the construction order, skipping separators; it can run
		/// again to refresh the language.
		/// </summary>
		public void Localize()
		{
			Assembly ass = Assembly.GetExecutingAssembly();
			ctxElement.Items[0].Text = CyraVex.Resources.Text.GetLocal(ass, "ExpandAll");
			ctxElement.Items[1].Text = CyraVex.Resources.Text.GetLocal(ass, "ExpandLevel");
			ctxElement.Items[2].Text = CyraVex.Resources.Text.GetLocal(ass, "CollapseAll");
			ctxElement.Items[3].Text = CyraVex.Resources.Text.GetLocal(ass, "CollapseLevel");
			ctxElement.Items[5].Text = CyraVex.Resources.Text.GetLocal(ass, "SortAsc");
			ctxElement.Items[6].Text = CyraVex.Resources.Text.GetLocal(ass, "SortDesc");
			ctxElement.Items[8].Text = CyraVex.Resources.Text.GetLocal(ass, "editCaption");
			ctxElement.Items[10].Text = CyraVex.Resources.Text.GetLocal(ass, "copyToClipboard");
		}

		#endregion
	}
}
