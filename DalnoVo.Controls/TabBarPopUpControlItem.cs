/*
 * Holds the display data for one entry in the tab pop-up list: image, text, tooltip strings, a
 * modified flag and a Tag that links back to the source object. Each constructor fills only a
 * subset of these fields and leaves the rest at their defaults.
 */
using System.Drawing;

namespace DalnoVo.Controls
{
	internal class TabBarPopUpControlItem
	{
		private Image image;
		private string text;
		private string toolTipTitle;
		private string toolTipText;
		private bool modified;
		/// <summary>
		/// TabBarPopUpForm stores the source TabBarItem here and casts it back when an entry is
		/// picked.
		/// </summary>
		private object tag;

		/// <summary>
		/// Layout rectangle, exposed as a field to the rest of the assembly; nothing in this class
		/// sets it.
		/// </summary>
		internal Rectangle Bounds;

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

		public bool Modified
		{
			get { return modified; }
			set { modified = value; }
		}

		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		public TabBarPopUpControlItem() { }

		public TabBarPopUpControlItem(Image image, string text)
		{
			this.image = image;
			this.text = text;
		}

		public TabBarPopUpControlItem(Image image, string text, string toolTipTitle, string toolTipText)
		{
			this.image = image;
			this.text = text;
			this.toolTipTitle = toolTipTitle;
			this.toolTipText = toolTipText;
		}

		public TabBarPopUpControlItem(Image image, string text, string toolTipTitle, string toolTipText, object tag)
		{
			this.image = image;
			this.text = text;
			this.toolTipTitle = toolTipTitle;
			this.toolTipText = toolTipText;
			this.tag = tag;
		}
	}
}
