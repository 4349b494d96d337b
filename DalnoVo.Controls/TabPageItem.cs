/*
 * Describes one tab page: its label, optional image, identifier, hosted control and state flags,
 * plus internal width and position values. The constructor hides the page control it is given.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DalnoVo.Controls {

	public class TabPageItem : IDisposable {

		public TabPageItem(string text) : this(text, null) { }
		public TabPageItem(string text, Control page) {
			this.Page = page;
			if (page != null) page.Visible = false;
			this.text = text;
		}
		public TabPageItem(string text, string ID, Control page) : this(text, page) {
			this.ID = ID;
		}

		/// <summary>
		/// Only drops the references to the image, page and tag; none of them is disposed here.
		/// </summary>
		public void Dispose() {
			this.internalImage = null;
			this.Page = null;
			this.Tag = null;
		}

		public bool Enabled = true;

		public Control Page;
		public string ID;

		private string text;
		public string Text {
			get { return this.text; }
			// Setting the text or the image zeroes the internal width, so a width that was derived
			// from the old content is not kept.
			set {
				this.text = value;
				this.width = 0;
			}
		}

		internal Image internalImage;
		public Image Image {
			get { return this.internalImage; }
			set {
				this.internalImage = value;
				this.width = 0;
			}
		}

		public object Tag;
		public bool Modified;
		public bool Selected;
		public bool Hidden;

		public Color ShadowColor = Color.Empty;
		public Color SelectedColor = Color.Empty;

		public override string ToString() {
			return this.Text;
		}

		internal int width;
		internal int position;
	}
}
