using PdfSharp.Drawing;
using PdfSharp.Pdf;
using CyraVex.Rendering;

namespace CyraVex.PdfFileWriter
{
    /// <summary>A new page of a PDFStreamDocument, drawn on as a MetaGraphics (CyraVex.Rendering's PDFGraphics).</summary>
    public class PDFStreamGraphics : PDFGraphics
    {
        readonly PdfPage page;

        public PDFStreamGraphics(PDFStreamDocument document, int width, int height)
            : this(document.Document, NewPage(document.Document, width, height))
        {
        }

        PDFStreamGraphics(PdfDocument document, PdfPage page) : base(page)
        {
            this.page = page;
            ObjectNumber = document.PageCount - 1;
        }

        static PdfPage NewPage(PdfDocument document, int width, int height)
        {
            PdfPage page = document.AddPage();
            page.Width = XUnit.FromPoint(width);
            page.Height = XUnit.FromPoint(height);
            return page;
        }

        /// <summary>The page's number in its document (what bookmarks point at).</summary>
        public int ObjectNumber { get; private set; }

        /// <summary>A link to url over the rectangle (page coordinates, from the top).</summary>
        public void DrawWebLink(string url, float x, float y, float width, float height)
        {
            double pageHeight = page.Height.Point;
            page.AddWebLink(new PdfRectangle(new XPoint(x, pageHeight - y - height), new XPoint(x + width, pageHeight - y)), url);
        }
    }
}
