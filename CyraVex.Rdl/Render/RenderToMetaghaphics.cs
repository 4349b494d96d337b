/*
 * Draws the pages produced by a page splitter onto a MetaGraphics canvas, and derived renderers
 * supply the canvas and the output format. RenderPage is the entry point: it places the header,
 * the body and the footer at their vertical offsets and sets the horizontal clip limits shared
 * through pageLeftLimit and pageRightLimit. For each band, BodyRender first draws repeated large
 * elements and then the page's children, with all element contents before any borders.
 * RenderElement and RenderBorder turn an element's style into fills, text, images, lines and
 * edges, applying Scale to coordinates. RenderNavigator, RenderHyperLink and RenderImage are
 * virtual hooks that the PDF and SVG renderers override.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using CyraVex.PdfFileWriter;
using CyraVex.Rendering;

namespace CyraVex.Rdl.Render
{
	public class RenderToMetaghaphics: IProcessingEvaluating
	{
        public event ProgressEvaluatingDelegate ProgressEvaluating;
        private const int IN_PAGE_COUNTER = 99999;
        /// <summary>
        /// Replaces characters below 32 in CorrectString, indexed by character code: tab becomes a
        /// space, line feed and carriage return stay as they are, and the other control characters
        /// become underscores.
        /// </summary>
        static char[] charMapper = new char[] { '_', '_', '_', '_', '_', '_', '_', '_', '_', ' ', '\n', '_', '_', '\r', '_', '_', '_', '_', '_', '_', '_', '_', '_', '_', '_', '_', '_', '_', '_', '_', '_', '_' };
        /// <summary>
        /// Shared by every text draw; RenderElement overwrites its Alignment and LineAlignment
        /// before each string, so values left over from one element never reach the next.
        /// </summary>
        StringFormat stringFormat;
		bool renderNavigators;
		/// <summary>
		/// Multiplies element coordinates inside RenderElement and RenderBorder, unlike
		/// canvasScale, which only transforms the canvas.
		/// </summary>
		double scale = 1.0;
		float canvasScale = 1.0f;
		/// <summary>
		/// Null whenever canvasScale is 1; RenderPage only uses it when canvasScale differs from 1.
		/// </summary>
		Matrix scaleMatrix;

		public RenderToMetaghaphics()
		{
			// Copies GenericTypographic and then replaces its flags with FitBlackBox alone.
			stringFormat = new StringFormat(StringFormat.GenericTypographic);
			stringFormat.FormatFlags = StringFormatFlags.FitBlackBox;
			stringFormat.LineAlignment = StringAlignment.Center;
		}


		public void RenderPage(PageSpliter pageRender, int pageNumber, MetaGraphics canvas)
		{
            // The header starts at the top margin, the body starts below the header's height, and
            // the footer ends at the bottom margin; for example, a top margin of 40 and a header
            // of 60 put the body at 100.
            int topPage = pageRender.TopMargin;
            int top = topPage + pageRender.Header.BodyHeight;
            int bottom = pageRender.Footer.BodyHeight + pageRender.BottomMargin;

            Rdl.Engine.Report report = pageRender.EvaluatedRaport.Report;

            // Globals are assigned before the header and footer are recomputed and drawn, and
            // before the body is rendered.
            report.Globals.TotalPages = pageRender.Pages.Count;
            report.Globals.PageNumber = pageNumber + 1;
			SinglePage page = pageRender.Pages[pageNumber];
			Size pageSize = pageRender.PageSize(page);

			// BodyRender and RecursiveDrawing clip against these two fields, so each band must set
			// its right limit before it is drawn.
			pageLeftLimit = pageRender.LeftMargin;
			// The scale matrix wraps only the report bands; it is reset to null before the license
			// bitmap is drawn, so that bitmap is never scaled.
			if (canvasScale != 1.0)
				canvas.BasisMatrix(scaleMatrix);

			Rdl.Engine.PageHeaderFooter pageHeader = report.PageHeader;

			// pageNumber is zero-based, so 0 is the first page and Count - 1 is the last. On a
			// one-page report both PrintOnFirstPage and PrintOnLastPage must be set for the header
			// to appear.
			if (pageHeader != null && (pageNumber != 0 || pageHeader.PrintOnFirstPage)
			&& (pageNumber + 1 != pageRender.Pages.Count || pageHeader.PrintOnLastPage))
			{
				pageRender.Header.RecomputeDynamics();
				// The header and footer are clipped to the splitter's BodyWidth, while the body
				// uses the width of the page itself.
				pageRightLimit = pageRender.BodyWidth + pageLeftLimit;
				BodyRender(pageRender.Header, canvas, pageLeftLimit, topPage);
			}

			pageRightLimit = page.BodyWidth + pageLeftLimit;
			// PageLeftOffset shifts only the body, for pages that show a horizontal slice of a
			// report wider than one page.
			BodyRender(page, canvas, pageLeftLimit + page.PageLeftOffset, top);

			Rdl.Engine.PageHeaderFooter pageFooter = report.PageFooter;

			if (pageFooter != null && (pageNumber != 0 || pageFooter.PrintOnFirstPage)
			 && (pageNumber + 1 != pageRender.Pages.Count || pageFooter.PrintOnLastPage))
			{
				pageRender.Footer.RecomputeDynamics();
				pageRightLimit = pageRender.BodyWidth + pageLeftLimit;
				BodyRender(pageRender.Footer, canvas, pageLeftLimit, pageSize.Height - bottom);
			}

			if (canvasScale != 1.0)
				canvas.BasisMatrix(null);

			if (report.LicenseObject != null)
			{
                // Only a Bitmap license object is drawn, at three quarters of its size with its
                // top-left corner at 75,75; any other object type is ignored.
                Bitmap bitmapLicense = report.LicenseObject as Bitmap;
                if (bitmapLicense != null)
				{
					canvas.DrawImage(bitmapLicense,
						new Rectangle(75,75, (int)(bitmapLicense.Width * 0.75), (int)(bitmapLicense.Height*0.75)));
				}
			}

        }

        /// <summary>
        /// Draws the page's large elements, which span more than one page, and keeps LargeElementsY
        /// aligned index by index with LargeElements. GetNextPageColumn gives the index where the
        /// next column starts, and reaching that index clears offsetRepeated. The repeat rows of a
        /// flow container that are not already among the page's children are stacked below the
        /// running offset, and the container is stretched by their total height. For example, a
        /// container at Y 0 with height 100 and one repeated row of height 20 is drawn from 0 to
        /// 120, then clipped to BodyHeight.
        /// </summary>
        private void DrawRepeatedElements(MetaGraphics canvas, SinglePage page, int offsetX, int offsetY)
        {
            int columnConts = 0;
            int offsetRepeated=0;
            for (int idx = 0; idx < page.LargeElements.Count; idx++)
            {
                if (columnConts == idx)
                {
                    offsetRepeated = 0;
                    columnConts = page.GetNextPageColumn(columnConts);
                }

                Element element = page.LargeElements[idx];
                int rey = page.LargeElementsY[idx];
                int extraOffset = 0;
                // If an earlier element in the same column has already pushed repeated rows below
                // this element's start, the element's start moves down past them, and extraOffset
                // removes that shift again from the end.
                if (rey < offsetRepeated)
                {
                    extraOffset = offsetRepeated;
                    rey = offsetRepeated;
                }

                if (element.IsFlowContainer)
                {
                    FlowContainer flowContainer = element as FlowContainer;
                    if (flowContainer.RepeatList != null)
                    {
                        foreach (Element repeated in flowContainer.RepeatList)
                        {
                            if (!page.Children.Contains(repeated))
                            {
                                RecursiveDrawing(canvas, repeated, offsetX, offsetY + offsetRepeated);
                                offsetRepeated += repeated.Height;
                            }
                        }
                    }
                }

                int ends = page.LargeElementsY[idx] + element.Height + offsetRepeated - extraOffset;
                    
                if (ends > page.BodyHeight)
                    ends = page.BodyHeight;

                // An element whose start lies at or past the clipped end, for example one lying
                // wholly below the body, draws nothing.
                if (rey < ends)
                {
                    int x = element.AbsoluteLeft + offsetX;
                    RenderElement(element, canvas, x, rey + offsetY, element.Width, ends - rey);
                    RenderBorder(element, canvas, x, rey + offsetY, element.Width, ends - rey);
                }
            }
        }

        /// <summary>
        /// Draws an element and then, depth first, its visible children. Children get the parent's
        /// final y as their vertical offset because Top is relative to the parent, while offsetX
        /// stays the same because AbsoluteLeft is already absolute. Only horizontal clipping is
        /// done: an element fully outside the limits is skipped together with its subtree, and a
        /// partly outside one is narrowed. For example, with the left limit at 50, x 30 and w 40
        /// become x 50 and w 20.
        /// </summary>
        private void RecursiveDrawing(MetaGraphics canvas, Element element, int offsetX, int offsetY)
        {
            int x = element.AbsoluteLeft + offsetX;
            int y = element.Top + offsetY;
            int w = element.Width;
            int h = element.Height;

            if (x + w > pageRightLimit)
            {
                if (x >= pageRightLimit)
                    return;

                w = pageRightLimit - x;
            }

            if (x < pageLeftLimit)
            {
                if (x + w <= pageLeftLimit)
                    return;
                w = x + w - pageLeftLimit;
                x = pageLeftLimit;
            }
            			
            RenderElement(element, canvas, x, y, w, h);
            RenderBorder(element, canvas, x, y, w, h);

			Container contents = element as Container;
			if (contents != null)
				foreach (Element inner in contents.Children)
				{
					if ((inner.Flag & Element.ElementStatusEnum.IsVisibleNow) != 0)
						RecursiveDrawing(canvas, inner, offsetX, y);  // RECURSIVE CALL
				}
        }

        int pageLeftLimit;
        int pageRightLimit;
        internal bool stopEvaluating;

        /// <summary>
        /// Draws one band in two passes over the children: first backgrounds and contents, then
        /// borders, so that no neighbour's fill covers an edge. The border pass covers only the
        /// children reached by the first pass, which stops early once StopEvaluation has been
        /// called. Heights are cut at BodyHeight below topMargin, so an element reaching past the
        /// band's bottom is drawn only down to it.
        /// </summary>
        private void BodyRender(SinglePage page, MetaGraphics canvas, int leftMargin, int topMargin)
        {
            
            DrawRepeatedElements(canvas, page, leftMargin, topMargin);

            int bottomLimit = page.BodyHeight + topMargin;

            int count = 0;
            for (; count < page.Children.Count; )
            {
				if (stopEvaluating)
					break;

				Element element = page.Children[count];
				int y = page.ChildrenOnPageY[count] + topMargin;
				int x = element.AbsoluteLeft + leftMargin;
				int w = element.Width;
				
				if (x < pageLeftLimit)
				{
					w -= pageLeftLimit - x;
					x = pageLeftLimit;
				}

				if (x + w > pageRightLimit)
				{
					w = pageRightLimit - x;
				}
				
				int h = y + element.Height;
                h = (h > bottomLimit ? bottomLimit : h) - y;

                RenderElement(element, canvas, x, y, w, h);

                // Raises progress once per 65536 children. The percentage spreads the pages
                // evenly; for example, on page 2 of 4, after half of the children, it is (1 + 0.5)
                // * 100 / 4 = 37.
                if ((++count & 0xFFFF) == 0)
                {
                    // thows about every 64k
                    ThrowProgressEvent((int)((element.Report.Globals.PageNumber-1 + (double)count/page.Children.Count) * 100) / element.Report.Globals.TotalPages,null);
				}
            }
            
            for (int idx=0; idx<count; idx++)
            {
                Element element = page.Children[idx];

					// Lines are skipped here because RenderElement already drew them, with the pen
					// chosen by GetPen.
					if (element.IsLine)
						continue;

					int y = page.ChildrenOnPageY[idx] + topMargin;
					int x = element.AbsoluteLeft + leftMargin;
					int w = element.Width;

					if (x < pageLeftLimit)
					{
						w -= pageLeftLimit - x;
						x = pageLeftLimit;
					}

					if (x + w > pageRightLimit)
					{
						w = pageRightLimit - x;
					}

					int h = y + element.Height;
					h = (h > bottomLimit ? bottomLimit : h) - y;

					RenderBorder(element, canvas, x, y, w, h);
            }
        }

        /// <summary>
        /// Flow containers and unstyled elements draw nothing here; a flow container still gets its
        /// border from RenderBorder.
        /// </summary>
        protected virtual void RenderElement(Element element, MetaGraphics canvas, int left, int top, int width, int height)
		{
			if (element.IsFlowContainer)
				return;

			BoxStyle style = element.Style;
			if (style == null)
				return;

            // Both edges are scaled before the width is taken again, so neighbouring boxes still
            // meet after rounding. For example, with a scale of 1.3333, left 10 and width 5 give a
            // left of 13 and a right of 20, so the width becomes 7.
            if (scale!= 1.0)
            {
                width = (int)((left + width) * scale);
                height = (int)((top + height) * scale);
                left = (int)(left * scale);
                top = (int)(top * scale);
                width -= left;
                height -= top;
            }

			// Lines never get a background fill, since their rectangle only spans the two end
			// points.
			if (!element.IsLine && style.BackgroundColor != Color.Transparent)
			{
				canvas.FillRectangle(new SolidBrush(style.BackgroundColor), left, top, width, height);
			}
					
			// paddings are reducing a rectangle for content -->
			Rectangle rectContents = new Rectangle(
				left + style.PaddingLeft,
				top + style.PaddingTop,
				width - style.PaddingLeft - style.PaddingRight,
				height - style.PaddingBottom - style.PaddingTop);

            if (element.IsAction)
            {
                RenderHyperLink(canvas, element, rectContents);
            }

            TextElement text = element as TextElement;
            if (text != null)
            {
                if (renderNavigators && (element.Flag & Element.ElementStatusEnum.IsToogle) != 0)
                    rectContents = RenderNavigator(canvas, element, rectContents);

				if (!string.IsNullOrEmpty(text.Text))
				{
					TextStyle textStyle = text.Style as TextStyle;

					// TextAlign and VerticalAlign are cast directly to StringAlignment, so their
					// numeric values must follow the order of the StringAlignment members.
					stringFormat.Alignment = (StringAlignment)(text.TextAlign);
					stringFormat.LineAlignment = (StringAlignment)(textStyle.VerticalAlign);
					// For top-to-bottom text the origin moves to the bottom-left corner and turns
					// by -90 degrees, so the layout box swaps its width and height; Save and
					// Restore limit the transform to this one string.
					if (textStyle.WritingMode == Rdl.Engine.Style.WritingModeEnum.tb_rl)
					{
						canvas.Save();
						canvas.TranslateTransform(rectContents.Left, rectContents.Bottom);
						canvas.RotateTransform(-90);
						canvas.DrawString(CorrectString(text.Text), textStyle.GetWindowsFont(), new SolidBrush(textStyle.Color),
							new RectangleF(0, 0, rectContents.Height, rectContents.Width), stringFormat);
						canvas.Restore();
					}
					else
						canvas.DrawString(CorrectString(text.Text), textStyle.GetWindowsFont(), new SolidBrush(textStyle.Color),
							rectContents, stringFormat);

				}
			}
			else 
                
                if (element is ChartElement)
                {
                    (element as ChartElement).RenderChart(canvas, rectContents.Left, rectContents.Top, rectContents.Width, rectContents.Height);
                }
                else 

				if (element is ImageElement)
				{
					RenderImage(canvas, element as ImageElement, rectContents);
				}
                else if (element is LineElement)
                {
                    Pen pen = GetPen(style);
                    if (pen != null)
                    {
                        // A normal line runs from top-left to bottom-right, and an inverted one
                        // from bottom-left to top-right; a rectangle of height 0 gives a
                        // horizontal line either way.
                        int y1 = rectContents.Y;
                        int y2 = y1;
                        if (element.IsInverted)
                        {
                            y1 += rectContents.Height;
                        }
                        else
                        {
                            y2 += rectContents.Height;
                        }
                        canvas.DrawLine(pen, rectContents.X, y1, rectContents.X + rectContents.Width, y2);
                    }
                }
		}

		/// <summary>
		/// Keeps the rectangle unchanged; RenderToSvg overrides this to draw a toggle icon and
		/// narrow the text area.
		/// </summary>
		protected virtual Rectangle RenderNavigator(MetaGraphics canvas, Element element, Rectangle rect)
		{
			return rect;
		}

        /// <summary>
        /// Edges are drawn on the rectangle's outline, with the right and bottom edges at left +
        /// width and top + height. Once a PreparedPen has been stored for a style, every later
        /// element with that style gets a single DrawRectangle and skips the per-side checks.
        /// </summary>
        private void RenderBorder(Element element, MetaGraphics canvas, int left, int top, int width, int height)
        {
			BoxStyle style = element.Style;
			if (style == null)
				return;

            if (scale != 1.0)
            {
                width = (int)((left + width) * scale);
                height = (int)((top + height) * scale);
                left = (int)(left * scale);
                top = (int)(top * scale);
                width -= left;
                height -= top;
            }


			if (style.PreparedPen != null)
			{
				canvas.DrawRectangle(style.PreparedPen,left, top, width, height);
				return;
			}

			if (style.BorderWidth.Left > 0 && style.BorderStyle.Left != Rdl.Engine.BorderStyle.BorderStyleEnum.None)
			{

				// The pen is only stored when the border is uniform and its left side is visible;
				// the sides are still drawn one by one this time, and the stored pen is used from
				// the next call onward.
				if (style.BorderIsUniform)
				{
					style.PreparedPen = new Pen(style.BorderColor.Left, style.BorderWidth.Left);
				}

				canvas.DrawLine(new Pen(style.BorderColor.Left, style.BorderWidth.Left),
					left, top, left, top + height);
			}
			if (style.BorderWidth.Right > 0 && style.BorderStyle.Right != Rdl.Engine.BorderStyle.BorderStyleEnum.None)
			{
				canvas.DrawLine(new Pen(style.BorderColor.Right, style.BorderWidth.Right),
					left + width, top, left + width, top + height);
			}
			if (style.BorderWidth.Top > 0 && style.BorderStyle.Top != Rdl.Engine.BorderStyle.BorderStyleEnum.None)
			{
				canvas.DrawLine(new Pen(style.BorderColor.Top, style.BorderWidth.Top),
					left, top, left + width, top);
			}
			if (style.BorderWidth.Bottom > 0 && style.BorderStyle.Bottom != Rdl.Engine.BorderStyle.BorderStyleEnum.None)
			{
				canvas.DrawLine(new Pen(style.BorderColor.Bottom, style.BorderWidth.Bottom),
					left, top + height, left + width, top + height);
			}

        }

        /// <summary>
        /// Builds the pen for a line element: the dash style comes from the top border style, while
        /// the colour and width come from the bottom border. A negative style value returns null,
        /// and then no line is drawn.
        /// </summary>
        private Pen GetPen(BoxStyle style)
        {
            int dash = (int)style.BorderStyle.Top;
            if (dash < 0)
                return null;

            Pen pen = new Pen(style.BorderColor.Bottom);
            int width = style.BorderWidth.Bottom;
            if (width != pen.Width)
                pen.Width = width;
            // The border-style enum value is cast directly to DashStyle, so their numeric values
            // must match.
            pen.DashStyle = (DashStyle)dash;
            return pen;
        }

        /// <summary>
        /// scale in each axes
        /// </summary>
        public double Scale
		{
			get { return scale; }
			set { scale = value; }
		}

		/// <summary>
		/// hack scale with jsut drawing scale, not content or size
		/// </summary>
		public float CanvasScale
		{
			get { return canvasScale; }
			// Stores the scale and builds the matching uniform scaling matrix, or clears the
			// matrix when the scale is exactly 1.
			set { 
				canvasScale = value;
				if (canvasScale == 1.0f)
					scaleMatrix = null;
				else
				{
					scaleMatrix = new Matrix();
					scaleMatrix.Scale(value, value);
				}
			}
		}

		/// <summary>
		/// render toogle object as navigators in SVG graphics
		/// </summary>
		public bool RenderNavigators
		{
			get { return renderNavigators; }
			set { renderNavigators = value; }
		}

        /// <summary>
        /// Stop any form of evaluation. User for proceed - progress monitoring
        /// </summary>
        public void StopEvaluation()
        {
            stopEvaluating = true;
        }

        /// <summary>
        /// Does nothing when no handler is attached; stage is a percentage.
        /// </summary>
        internal void ThrowProgressEvent(int stage, string stageMessage)
        {
            if (ProgressEvaluating != null)
                ProgressEvaluating(this, stage, stageMessage);
        }

        /// <summary>
        /// Returns the same string instance when it has no character below 32. Otherwise it copies
        /// the string and maps each such character from the first one onward through charMapper;
        /// for example, a tab followed by the letter x becomes a space followed by x.
        /// </summary>
        internal static string CorrectString(string text)
        {
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] < 32)
                {
                    System.Text.StringBuilder builder = new System.Text.StringBuilder(text);

                    for (int j = i; j < text.Length; j++)
                    {
                        if (text[j] < 32)
                        {
                            builder[j] = charMapper[text[j]];
                        }
                    }
                    return builder.ToString();
                }
            }
            return text;
        }

        /// <summary>
        /// Empty by default; RenderToPdf overrides it to add web links.
        /// </summary>
        protected virtual void RenderHyperLink(MetaGraphics canvas, Element element, Rectangle rect)
        {
            
        }

        protected virtual void RenderImage(MetaGraphics canvas, ImageElement element, Rectangle rect)
        {
            // The image is requested at the unscaled size, since rect has already been multiplied
            // by Scale in RenderElement.
            Image image = element.GetImage(new Rectangle(0, 0, (int)(rect.Width / Scale), (int)(rect.Height / Scale)), 1);
            
            if (image != null)
            {
                canvas.DrawImage(image, element.CalculateRectangle(image, rect, 1, 1));
            }
            else
            {
                // When no image is available but a picture name is set, a dim grey frame marks the
                // spot.
                if (!string.IsNullOrEmpty(element.PictureName))
                    canvas.DrawRectangle(Pens.DimGray, rect);
            }
        }
 
    }
}
