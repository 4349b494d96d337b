/*
 * Holds an entry's id, text, description, optional image and color; the constructors fill
 * progressively more of them, and Color stays default(Color) when none is given. Sorting compares
 * Text with string.Compare, which is culture-sensitive and places a null Text first.
 */
#region Using Directives

using System;
using System.Drawing;

#endregion

namespace CyraVex.Data.Context.Selection
{
	public class PanelItem : IComparable<PanelItem>
	{
		#region Properties

		public string Id { get; set; }
		
		public string Text { get; set; }

		public string Description { get; set; }

		public Image Image { get; set; }

		public Color Color { get; set; }

		#endregion

		#region Construction

		public PanelItem(string id, string text, string description)
		{
			this.Id = id;
			this.Text = text;
			this.Description = description;
		}

		public PanelItem(string id, string text, string description, Image image)
		{
			this.Id = id;
			this.Text = text;
			this.Description = description;
			this.Image = image;
		}

		public PanelItem(string id, string text, string description, Image image, Color color)
		{
			this.Id = id;
			this.Text = text;
			this.Description = description;
			this.Image = image;
			this.Color = color;
		}


		#endregion

		#region Interfaces

		/// <summary>
		/// Explicit, so it is reached only through IComparable&lt;PanelItem&gt;, for example by a
		/// default List.Sort; a null other throws because its Text is read.
		/// </summary>
		int IComparable<PanelItem>.CompareTo(PanelItem other)
		{
			return string.Compare(this.Text, other.Text);
		}

		#endregion
	}
}
