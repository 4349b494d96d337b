/*
 * Keeps one location value, shared by every StyleProperties form, that starts at the point (-1000,
 * -1000).
 */
#region Using directives


#endregion

namespace CyraVex.Designer.RDLReport
{
	public partial class StyleProperties : System.Windows.Forms.Form
	{
		private static System.Drawing.Point initialLocation = new System.Drawing.Point(-1000, -1000);
	}
}
