/*
 * Tree item with optional image, font, brush and tag; each constructor passes a name and image
 * indexes to the base, and the one-index form uses that index for both collapsed and expanded.
 */
using System.Drawing;

namespace DalnoVo.Controls {

public class RichTreeItem : TreeItem {
	public Image	Image;
	public Font		Font;
	public Brush	ForeBrush;
	public object	Tag;

	public RichTreeItem() : base(string.Empty, 0, 0) {
	}
	public RichTreeItem(string name) : base(name, 0, 0) {

	}
	public RichTreeItem(string name, int imageIndex) : base(name, imageIndex, imageIndex) {

	}
	public RichTreeItem(string name, int imageIndex, int imageExpandedIndex)
		: base(name, imageIndex, imageExpandedIndex) {

	}

	/// <summary>
	/// Copies Font and ForeBrush on top of the base copy; Clone builds its copy through here.
	/// </summary>
	public RichTreeItem(RichTreeItem that) : base(that) {
		this.Font = that.Font;
		this.ForeBrush = that.ForeBrush;
	}

	public override object Clone() {
		return new RichTreeItem(this);
	}
}
}
