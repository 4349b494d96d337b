/*
 * A printable item reports Enabled and draws pages from PrintPageArgs.
 */
namespace CyraVex.Designer.PlugIn.Specialized
{
	public interface IPrintable
	{
        bool Enabled { get; }

		void PrintPage(PrintPageArgs a);
    }
}
