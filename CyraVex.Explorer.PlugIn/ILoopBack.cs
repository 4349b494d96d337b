using System.Collections.Generic;
using CyraVex.Objects;
using System.Windows.Forms;

namespace CyraVex.Explorer.PlugIn
{
	public interface ILoopBack
	{
		event ConnectionStateChanged OnConnectionStateChanged;
		event LayoutBeginClosing OnLayoutBeginClosing;

		/// <summary>
		/// opens a document in a tab with no arguments
		/// </summary>
		void OpenDocument(CyraVexDocument document);

		/// <summary>
		/// opens a document in a tab with arguments as specified
		/// </summary>
		void OpenDocument(CyraVexDocument document, object[] args);

		/// <summary>
		/// opens a document in a tab with arguments as specified with a custom strip
		/// </summary>
		void OpenDocument(CyraVexDocument document, object[] args, ToolStrip strip);
		
		/// <summary>
		/// The flag takes None or Link; this overload adds it to the strip and arguments of the
		/// overload above.
		/// </summary>
		void OpenDocument(CyraVexDocument document, object[] args, ToolStrip strip, OpenFlag flag);

		/// <summary>
		/// adds a new layout
		/// </summary>
		void OpenLayout(ILayout layout, string name);

		/// <summary>
		/// takes the current layout
		/// </summary>
		ILayout GetCurrentLayout();

		/// <summary>
		/// will slide the layout passed to be "front and center".  If invalid layout is passed, operation is ignored
		/// </summary>
		void SetCurrentLayout(ILayout layout);

		/// <summary>
		/// gets an iterator over the layouts
		/// </summary>
		System.Collections.Generic.IEnumerator<ILayout> GetLayoutEnumerator();

		/// <summary>
		/// closes the layout designated, if the layout is not valid, nothing happens
		/// </summary>
		void CloseLayout(ILayout layout);

		/// <summary>
		/// this is used to build a layout for a specific type
		/// </summary>
		ILayout CreateLayout(CyraVexDocument.DocumentType type);

		/// <summary>
		/// indicates if the main loopback can work with the document type
		/// </summary>
		bool CanOpen(CyraVexDocument.DocumentType type);

		/// <summary>
		/// Lets the host ask before closing, unlike CloseLayout, which ignores a layout it does not
		/// know.
		/// </summary>
		bool CanCloseLayout(ILayout layout);

		/// <summary>
		/// Settable by layouts as well as the host; pair a change with OnStateChanged so listeners
		/// hear of it.
		/// </summary>
		StreamState State { get; set; }

		event StateChanged OnStateChanged;
	}
}
