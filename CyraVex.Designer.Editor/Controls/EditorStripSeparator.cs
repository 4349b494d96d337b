/*
 * Makes a strip item a non-clickable divider drawn as a vertical line.
 */
namespace CyraVex.Designer.Editor.Controls
{
	/// <summary>
	/// EditorStripSeparator
	/// </summary>
	internal class EditorStripSeparator : EditorStripItem
	{
		public EditorStripSeparator()
		{
			Separator = true;
		}
	}
}
