/*
 * Holds the display state of one tab: its text, image and tooltip, flags for closeable, enabled,
 * modified and visible, a caller tag, the control the tab belongs to, and optional per-tab colors.
 * Each value is a plain field behind a property, so setting one has no side effects here. The
 * internal Bounds and Width fields are layout values that only code within the assembly can reach.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DalnoVo.Controls {
	public class TabBarItem {

		private bool closeable = true;
		public bool Closeable {
			get { return this.closeable; }
			set { this.closeable = value; }
		}

		private bool enabled = true;
		public bool Enabled {
			get { return this.enabled; }
			set { this.enabled = value; }
		}

		private Image image = null;
		public Image Image {
			get { return this.image; }
			set { this.image = value; }
		}

		private bool modified = false;
		public bool Modified {
			get { return this.modified; }
			set { this.modified = value; }
		}

		private object tag = null;
		public object Tag {
			get { return this.tag; }
			set { this.tag = value; }
		}

		private string text = string.Empty;
		public string Text {
			get { return this.text; }
			// Null is stored as an empty string, so a value assigned through this setter always
			// reads back as non-null.
			set { this.text = value == null ? string.Empty : value; }
		}

		private string tooltip = null;
		public string Tooltip {
			get { return this.tooltip; }
			set { this.tooltip = value; }
		}

		private bool visible = true;
		public bool Visible {
			get { return this.visible; }
			set { this.visible = value; }
		}

		private System.Windows.Forms.Control control;
		/// <summary>
		/// Read-only: the control is fixed by the constructor and cannot be replaced afterwards.
		/// </summary>
		public System.Windows.Forms.Control Control {
			get { return this.control; }
		}

		internal Rectangle Bounds = Rectangle.Empty;
		internal int Width;

		public TabBarItem(System.Windows.Forms.Control control) {
			this.control = control;
		}
		/// <summary>
		/// Assigns the field directly, so the null-to-empty rule of the Text setter does not apply
		/// here.
		/// </summary>
		public TabBarItem(System.Windows.Forms.Control control, string text) {
			this.control = control;
			this.text = text;
		}
		public TabBarItem(System.Windows.Forms.Control control, string text, Image image) {
			this.control = control;
			this.text = text;
			this.image = image;
		}

		#region TabColors

		/// <summary>
		/// Every color starts as Color.Empty, whose IsEmpty is true, so an unset color stays
		/// distinct from any assigned color, including black.
		/// </summary>
		private Color tabFromColor = Color.Empty;
		public Color TabFromColor {
			get { return this.tabFromColor; }
			set { this.tabFromColor = value; }
		}

		private Color tabToColor = Color.Empty;
		public Color TabToColor {
			get { return this.tabToColor; }
			set { this.tabToColor = value; }
		}

		private Color tabSelectedFromColor = Color.Empty;
		public Color TabSelectedFromColor {
			get { return this.tabSelectedFromColor; }
			set { this.tabSelectedFromColor = value; }
		}

		private Color tabSelectedToColor = Color.Empty;
		public Color TabSelectedToColor {
			get { return this.tabSelectedToColor; }
			set { this.tabSelectedToColor = value; }
		}

		private Color tabBorder = Color.Empty;
		public Color TabBorder {
			get { return this.tabBorder; }
			set { this.tabBorder = value; }
		}

		private Color tabText = Color.Empty;
		public Color TabText {
			get { return this.tabText; }
			set { this.tabText = value; }
		}

		private Color tabSelectedBorder = Color.Empty;
		public Color TabSelectedBorder {
			get { return this.tabSelectedBorder; }
			set { this.tabSelectedBorder = value; }
		}

		private Color tabSelectedText = Color.Empty;
		public Color TabSelectedText {
			get { return this.tabSelectedText; }
			set { this.tabSelectedText = value; }
		}

		private Color tabHighlightedBorder = Color.Empty;
		public Color TabHighlightedBorder {
			get { return this.tabHighlightedBorder; }
			set { this.tabHighlightedBorder = value; }
		}

		#endregion TabColors
	}
}
