using System.IO;
using PdfSharp.Pdf;

namespace CyraVex.PdfFileWriter
{
    /// <summary>
    /// A PDF document written to a stream: its pages (PDFStreamGraphics) and bookmarks, made by
    /// PDFsharp.
    /// </summary>
    public class PDFStreamDocument
    {
        internal readonly PdfDocument Document = new PdfDocument();
        readonly Stream stream;

        public PDFStreamDocument(Stream stream)
        {
            PdfFontResolver.Register();
            this.stream = stream;
        }

        /// <summary>The document's outline (the bookmarks' root).</summary>
        public PdfBookmark GetBookmarks()
        {
            return new PdfBookmark(this, Document.Outlines);
        }

        /// <summary>Writes the document (to the given stream, or to the one it was made for).</summary>
        public void CreateFile(Stream output)
        {
            Document.Save(output ?? stream, false);
        }
    }

    /// <summary>A level of the document's bookmarks.</summary>
    public class PdfBookmark
    {
        readonly PDFStreamDocument document;
        readonly PdfOutlineCollection outlines;

        internal PdfBookmark(PDFStreamDocument document, PdfOutlineCollection outlines)
        {
            this.document = document;
            this.outlines = outlines;
        }

        /// <summary>
        /// A bookmark under this one that opens the page (PDFStreamGraphics.ObjectNumber) at y
        /// (points from the page's bottom).
        /// </summary>
        public PdfBookmark AddBookmark(string title, int pageObject, double y, bool open)
        {
            PdfOutline outline = outlines.Add(title, document.Document.Pages[pageObject], open);
            outline.PageDestinationType = PdfPageDestinationType.Xyz;
            outline.Top = y;
            return new PdfBookmark(document, outline.Outlines);
        }
    }
}
