/*
 * Writes a whole report as a PDF to a stream, with one PDFStreamGraphics page per split page. Each
 * page is filled with the page colour when that colour is not white and then drawn by the shared
 * RenderPage. The object number of each page is kept, so the bookmark outline built after the loop
 * can point at pages and heights. The document is written with CreateFile only after all pages and
 * bookmarks exist. Hyperlinks on text and images become web links on the PDF canvas.
 */
using System.Drawing;
using System.Collections.Generic;
using CyraVex.PdfFileWriter;
using CyraVex.Rendering;
using System.IO;

namespace CyraVex.Rdl.Render
{
	/// <summary>
	/// want any other output, derive from RenderToMetaghaphics
	/// </summary>
	public class RenderToPdf: RenderToMetaghaphics
	{
        /// <summary>
        /// render report into pdf with full evaluation
        /// </summary>
        /// <param name="evaluatedReport"></param>
        /// <param name="stream"></param>
        public void Render(EvaluatedReport evaluatedReport, Stream stream)
        {
            PageSpliter pageRender = new PageSpliter(evaluatedReport);
            Render(pageRender, stream);
        }

		public void Render(PageSpliter pageRender, Stream stream)
		{
            int statusCounter = 0;
            // statusCounter starts at 0, so progress is reported on the first page. With more than
            // 20 pages it is then reported every 21st page (0, 21, 42 and so on), and otherwise
            // every second page (0, 2, 4 and so on).
            int statusFrequency = pageRender.Pages.Count > 20 ? 20 : 1;

            // Clears any earlier stop request so that the renderer can be reused; a stop ends the
            // page loop, and the pages already drawn are still written out.
            stopEvaluating = false;

            PDFStreamDocument document = new PDFStreamDocument(stream);

            int[] pageObjects = new int[pageRender.Pages.Count];
			for (int pageNumber = 0; pageNumber < pageRender.Pages.Count; pageNumber++)
			{
                if (stopEvaluating)
                    break;

                if (--statusCounter < 0)
                {
                    statusCounter = statusFrequency;
                    ThrowProgressEvent(pageNumber * 100 / pageRender.Pages.Count, string.Format("{0}/{1}", pageNumber+1, pageRender.Pages.Count));
                }

				SinglePage page = pageRender.Pages[pageNumber];
				Size pageSize = pageRender.PageSize(page);

                PDFStreamGraphics graphics = new PDFStreamGraphics(document, pageSize.Width, pageSize.Height);

                pageObjects[pageNumber] = graphics.ObjectNumber;

				if (pageRender.PageColor.Color != Color.White)
					graphics.FillRectangle(pageRender.PageColor, 0, 0, pageSize.Width, pageSize.Height);

				RenderPage(pageRender, pageNumber, graphics);

			}

            CreateBookmark(document, pageRender, pageObjects);
            
			document.CreateFile(stream);

		}


        /// <summary>
        /// Builds a nested outline from the report's bookmarks, taken in their listed order.
        /// keepTrack[i] holds the element bookmarked at level i, and keepTrackPdfBoolmark[i + 1]
        /// holds its PDF entry, which becomes the parent of the level below; index 0 is the
        /// document root. Each item climbs its parents until it meets an element tracked at level 0
        /// through depth, and then lands one level below it, or at level 0 when none is found. For
        /// example, A lands at level 0, its child B at level 1, and A's sibling C at level 0 again,
        /// which lowers depth to 0.
        /// </summary>
        private void CreateBookmark(PDFStreamDocument document, PageSpliter pageRender, int[] pageObjects)
        {
            List<KeyValuePair<string, Element>> bookmark = pageRender.EvaluatedRaport.Report.Bookmarks;
            if (bookmark == null)
                return;

            int depth = 0;
            Element[] keepTrack = new Element[16];
            PdfBookmark[] keepTrackPdfBoolmark = new PdfBookmark[16];
            keepTrackPdfBoolmark[0] = document.GetBookmarks();

            foreach (KeyValuePair<string, Element> item in bookmark)
            {
                int position = 0;
                Element element = item.Value.Parent;
                
                while (element != null)
                {
                    for (int i = 0; i <= depth; i++)
                        if (keepTrack[i] == element)
                        {
                            position = i + 1;
                            element = null;
                            break;
                        }
                    
                    if (element != null)
                        element = element.Parent;
                }

                keepTrack[depth = position] = item.Value;
                // When AddBookmark returns null, that level's parent becomes null, so bookmarks
                // nested under it are also skipped.
                keepTrackPdfBoolmark[position+1] = AddBookmark(pageRender, pageObjects, item, keepTrackPdfBoolmark[position]);
            }

        }

        /// <summary>
        /// Finds the first page where the element is a child or a large element, and adds the
        /// bookmark under the given parent at that page's object. The y value is page height minus
        /// the element's y, because PDF coordinates grow upward from the bottom. It returns null
        /// when the parent is null or the element is on no page.
        /// </summary>
        private PdfBookmark AddBookmark(PageSpliter pageRender, int[] pageObjects, KeyValuePair<string, Element> item, PdfBookmark bookmark)
        {
            if (bookmark != null)
            {
                for (int pageDex = 0; pageDex < pageRender.Pages.Count; pageDex++)
                {
                    SinglePage page = pageRender.Pages[pageDex];

                    for (int childrenDex = 0; childrenDex < page.Children.Count; childrenDex++)
                    {
                        if (page.Children[childrenDex] == item.Value)
                        {
                            Size pageSize = pageRender.PageSize(page);
                            return bookmark.AddBookmark(item.Key, pageObjects[pageDex],
                                (double)(pageSize.Height - page.ChildrenOnPageY[childrenDex]), false);
                        }
                    }

                    for (int largeElementDex = 0; largeElementDex < page.LargeElements.Count; largeElementDex++)
                    {
                        if (page.LargeElements[largeElementDex] == item.Value)
                        {
                            Size pageSize = pageRender.PageSize(page);
                            return bookmark.AddBookmark(item.Key, pageObjects[pageDex],
                                (double)(pageSize.Height - page.LargeElementsY[largeElementDex]), false);
                        }
                    }
                    
                }

            }

            return null;
        }
      
        protected override void RenderHyperLink(MetaGraphics canvas, Element element, Rectangle rect)
        {
            string link = null;

            TextElement text = element as TextElement;
            if (text != null)
            {
                // Only actions of the HyperLink type produce a link; an element that is neither
                // text nor an image gets none.
                if (text.Action.LinkType == ActionElement.ActionLinkEnum.HyperLink)
                    link = text.Action.Value;
            }
            else
            {
                ImageElement image = element as ImageElement;
                if (image != null && image.Action.LinkType == ActionElement.ActionLinkEnum.HyperLink)
                    link = image.Action.Value;
            }

            if (link != null)
            {
                (canvas as PDFStreamGraphics).DrawWebLink(link, (float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
            }
        }
    }
}
