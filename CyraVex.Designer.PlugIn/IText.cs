/*
 * Redeclares ToString, so only that member is visible through IText.
 */
namespace CyraVex.Designer.PlugIn
{
	public interface IText
	{
		string ToString();
	}
}
