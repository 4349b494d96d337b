/*
 * Holds one row of the select list: an icon shown in the icon column, the row text, a tooltip
 * title and text shown on hover, an optional array of action buttons and a Tag for caller data.
 * The constructors only fill progressively more of these fields, leaving the rest null. Bounds is
 * written by the list's painting and read for hit testing, and is Rectangle.Empty while the row is
 * scrolled out of view.
 */
#region Using Directives

using System;
using System.Drawing;

#endregion

namespace CyraVex.Data.Context.Controls
{
	class EditorSelectItem
	{
		#region Variables

		private Image image;
		private string text;

		private string toolTipTitle;
		private string toolTipText;

		/// <summary>
		/// Array order sets placement: index 0 is drawn rightmost, and the index is what the list
		/// reports as pressed or hovered.
		/// </summary>
		private EditorSelectItemAction[] action;

		private Rectangle bounds;

		private object tag;

		#endregion

		#region Properties

		public Image Image
		{
			get { return image; }
			set { image = value; }
		}

		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		public string ToolTipTitle
		{
			get { return toolTipTitle; }
			set { toolTipTitle = value; }
		}

		public string ToolTipText
		{
			get { return toolTipText; }
			set { toolTipText = value; }
		}

		public EditorSelectItemAction[] Action
		{
			get { return action; }
			set { action = value; }
		}

		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		internal Rectangle Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}

		#endregion
		
		#region Construction

		public EditorSelectItem()
		{
		}

		public EditorSelectItem(Image image, string text) : this()
		{
			this.image = image;
			this.text = text;
		}

		public EditorSelectItem(Image image, string text, string toolTipTitle, string toolTipText) : this()
		{
			this.image = image;
			this.text = text;
			this.toolTipTitle = toolTipTitle;
			this.toolTipText = toolTipText;
		}

		public EditorSelectItem(Image image, string text, string toolTipTitle, string toolTipText, EditorSelectItemAction[] action) : this()
		{
			this.image = image;
			this.text = text;
			this.toolTipTitle = toolTipTitle;
			this.toolTipText = toolTipText;
			this.action = action;
		}

		public EditorSelectItem(Image image, string text, string toolTipTitle, string toolTipText, EditorSelectItemAction[] action, object tag) : this()
		{
			this.image = image;
			this.text = text;
			this.toolTipTitle = toolTipTitle;
			this.toolTipText = toolTipText;
			this.action = action;
			this.tag = tag;
		}

		#endregion
	}
}
