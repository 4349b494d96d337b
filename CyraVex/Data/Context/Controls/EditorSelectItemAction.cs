/*
 * Describes one clickable image in a row's action strip, with an optional tooltip; Enabled starts
 * true, and a disabled action keeps its space but is neither drawn nor pressable.
 */
#region Using Directives

using System.Drawing;

#endregion

namespace CyraVex.Data.Context.Controls
{
	class EditorSelectItemAction
	{
		#region Properties

		public bool Enabled { get; set; }

		public string Key { get; set; }
		
		public Image Image { get; set; }

		public string Tooltip { get; set; }

		internal Rectangle Bounds { get; set; }

		#endregion

		#region Construction

		public EditorSelectItemAction()
		{
			this.Enabled = true;
		}

		#endregion
	}
}
