/*
 * Carries one page's drawing surface and bounds to IPrintable.PrintPage, along with two writable
 * flags the implementation can set. Graphics, PageBounds and MarginBounds are fixed by the
 * constructor and have no setters. HasMorePages and Cancel are not set by the constructor, so they
 * start false and change only through their setters.
 */
using CyraVex.Objects;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

namespace CyraVex.Explorer.PlugIn.Specialized
{
    /// <summary>
	/// implementation that provides functional methods for printing over one complete page
	/// </summary>
	public class PrintPageArgs
	{
		Graphics graphics;
		Rectangle pageBounds;
		Rectangle marginBounds;
		bool hasMorePages;
		bool cancel;

		public Graphics Graphics
		{
			get { return graphics; }
		}

		public System.Drawing.Rectangle PageBounds
		{
			get { return pageBounds; }
		}

		public System.Drawing.Rectangle MarginBounds
		{
			get { return marginBounds; }
		}

		public bool HasMorePages
		{
			get { return hasMorePages; }
			set { hasMorePages = value; }
		}

		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}

		public PrintPageArgs(Graphics graphics, Rectangle pageBounds, Rectangle marginBounds)
		{
			this.graphics = graphics;
			this.pageBounds = pageBounds;
			this.marginBounds = marginBounds;
		}
	}
}
