/*
 * Holds the data an EditorStrip reads for each button when painting and hit testing: image,
 * tooltip strings, alignment, enabled and toggled flags, and an arbitrary tag that event handlers
 * can read back. Bounds is written by the strip while painting, not by callers.
 */
using System;
using System.Drawing;

namespace CyraVex.Designer.Editor.Controls
{
	/// <summary>
	/// EditorStripItem
	/// </summary>
	internal class EditorStripItem
	{
		public enum ItemAlignment
		{
			Left = 0,
			Right = 1
		}

		private Image image;
		private String toolTipTitle;
		private String toolTipText;
		private Object tag;
		private ItemAlignment alignment;

		private Boolean enabled;
		/// <summary>
		/// Drawn as a persistent filled and bordered state, separate from the pressed state the
		/// strip tracks on its own.
		/// </summary>
		private Boolean selected;
		/// <summary>
		/// Set only by the separator subclass; separators are never highlighted, pressed or
		/// selected.
		/// </summary>
		private Boolean separator;
		
		/// <summary>
		/// Empty until the strip first paints the item, so an unpainted item cannot be clicked.
		/// </summary>
		private Rectangle bounds;

		#region Properties

		public Image Image
		{
			get { return image; }
			set { image = value; }
		}

		public String ToolTipTitle
		{
			get { return toolTipTitle; }
			set { toolTipTitle = value; }
		}

		public String ToolTipText
		{
			get { return toolTipText; }
			set { toolTipText = value; }
		}

		public Object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		public ItemAlignment Alignment
		{
			get { return alignment; }
			set { alignment = value; }
		}


		public Boolean Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		public Boolean Selected
		{
			get { return selected; }
			set { selected = value; }
		}

		internal Boolean Separator
		{
			get { return separator; }
			set { separator = value; }
		}

		internal Rectangle Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}

		#endregion
		
		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public EditorStripItem()
		{
			// Items start enabled, with all other flags false and Left alignment by default.
			enabled = true;
		}

		public EditorStripItem(Image image) : this()
		{
			this.image = image;
		}

		public EditorStripItem(Image image, String toolTipTitle, String toolTipText) : this()
		{
			this.image = image;
			this.toolTipTitle = toolTipTitle;
			this.toolTipText = toolTipText;
		}

		public EditorStripItem(Image image, String toolTipTitle, String toolTipText, Object tag)
			: this()
		{
			this.image = image;
			this.toolTipTitle = toolTipTitle;
			this.toolTipText = toolTipText;
			this.tag = tag;
		}

		#endregion
	}
}
