/*
 * Supplies the designer's button images, each getter building a fresh blank 16 by 16 bitmap
 * through Blank. Every read creates a new Bitmap, so two reads of the same property never return
 * the same object, and nothing here keeps or disposes them.
 */
using System.Drawing;

namespace CyraVex.Designer.RDLReportLayout.Properties
{
	/// <summary>
	/// The designer's button images (Add, Delete, Up, Down, Expression, border and chart pictures);
	/// blank placeholders, as CyraVex.Resources.Graphic gives.
	/// </summary>
	internal static class Resources
	{
		static Bitmap Blank()
		{
			// A new Bitmap of this size starts fully transparent.
			return new Bitmap(16, 16);
		}

		internal static Bitmap Add { get { return Blank(); } }
		internal static Bitmap Delete { get { return Blank(); } }
		internal static Bitmap Up { get { return Blank(); } }
		internal static Bitmap Down { get { return Blank(); } }
		internal static Bitmap Expression { get { return Blank(); } }
		internal static Bitmap Area3D { get { return Blank(); } }
		internal static Bitmap all { get { return Blank(); } }
		internal static Bitmap none { get { return Blank(); } }
		internal static Bitmap top { get { return Blank(); } }
		internal static Bitmap bottom { get { return Blank(); } }
		internal static Bitmap left { get { return Blank(); } }
		internal static Bitmap right { get { return Blank(); } }
		internal static Bitmap leftright { get { return Blank(); } }
		internal static Bitmap topbottom { get { return Blank(); } }
	}
}
