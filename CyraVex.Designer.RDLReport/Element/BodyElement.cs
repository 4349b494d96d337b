/*
 * Wraps a report body as the root design element, exposing document-level settings (data space,
 * selection locking, save-with-data, description) as grid properties. These read and write through
 * ReportLayout.Document and fall back to defaults when there is no layout or document. The
 * constructor makes sure the body has an item collection and sizes the element from the body's
 * dimensions. Painting draws the style, then dashed lines marking the printable page area.
 * Dropping is limited to a fixed set of element kinds, and property editing is handed to the first
 * layout item when it is a ReportElement.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

using CyraVex.Types;
using CyraVex.Types.Attribute;
using CyraVex.Types.Attribute.Strict;
using CyraVex.Types.Data;
using CyraVex.Types.Objects;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.PlugIn;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Designer.RDLReport.TypeEditors;

namespace CyraVex.Designer.RDLReport.Element {
	/// <summary>
	/// A draggable element in a layout control.
	/// </summary>
	public class BodyElement : StyleElement, IEditProperties {

		#region public attributes

		/// <summary>
		/// Type name.
		/// </summary>
		public static string TypeName = "Body";

		#endregion

		/// <summary>
		/// The wrapped body. ReportItems reads and writes its collection directly, so the
		/// constructor sets it before anything else.
		/// </summary>
		private Body item;

		#region public properties
		/// <summary>
		/// Data space in this object.
		/// </summary>
		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.Layout.DataSpace",
			"CyraVex.Designer.RDLReport.Property.Layout.DataSpace.Description",
			"Property.Category.Data")]
		[SimpleBrowse(true)]
		[Browsable(true)]
		public CyraVexDataSpace DataSpace {
			get {
				var replayout = ReportLayout;
				if (replayout != null && replayout.Document != null)
					return replayout.Document.DataSpace;

				return null;
			}
			set {
				var replayout = ReportLayout;
				if (replayout != null && replayout.Document != null) {
					replayout.Document.DataSpace = value;
					// After storing the new space in the document, the layout is also given it
					// through SetDocumentToDataSelection.
					replayout.SetDocumentToDataSelection(value);
				}
			}
		}
		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.Layout.SelectionSaving",
			"CyraVex.Designer.RDLReport.Property.Layout.SelectionSaving.Description",
			"Property.Category.Data")]
		public bool UserDataSetSettings {
			get {
				var space = DataSpace;
				if (space != null && space.Selections != null) {
					// True only when the selections carry no attributes. Without a space or
					// selections the getter also reports true.
					return (space.Selections.Attributes == DataSelections.Attribute.None);
				}
				return true;
			}
			set {
				var space = DataSpace;
				if (space != null && space.Selections != null) {
					// False locks selections as Readonly plus Preserve, and true clears every
					// attribute. The layout stream is marked changed only when selections exist.
					space.Selections.Attributes = value ? DataSelections.Attribute.None : DataSelections.Attribute.Readonly | DataSelections.Attribute.Preserve;
					var replayout = ReportLayout;
					if (replayout != null)
						replayout.SetStreamChanged();
				}
			}
		}
		[SimpleLocalize("CyraVex.Designer.RDLReport.ReportSavedWithData", "CyraVex.Designer.RDLReport.ReportSavedWithData.Description", "Property.Category.Data")]
		public bool SaveWithData {
			get {
				var replayout = ReportLayout;
				// Reports false when there is no layout or document.
				return replayout != null && replayout.Document != null && replayout.Document.SaveWithData;
			}
			set {
				var replayout = ReportLayout;
				if (replayout != null && replayout.Document != null) {
					replayout.Document.SaveWithData = value;
				}
			}
		}
		/// <summary>
		/// Description.
		/// </summary>
		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.Description",
			"CyraVex.Designer.RDLReport.Property.Description.Description",
			"CyraVex.Designer.RDLReport.Category.General")]
		[Editor(typeof(StringEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string Description {
			get {
				var replayout = ReportLayout;
				if (replayout != null && replayout.Document != null)
					return replayout.Document.Description;
				return "";
			}
			set {
				var replayout = ReportLayout;
				// The comparison means that assigning the same text again does not mark the
				// loop-back stream as Changed.
				if (replayout != null && replayout.Document != null && replayout.Document.Description != value) {
					replayout.Document.Description = value;
					if (replayout.LoopBack != null)
						replayout.LoopBack.State = StreamState.Changed;
				}
			}
		}
		[Browsable(false)]
		public override string DataSetName {
			get {
				// The body has no data set of its own, so the name is always empty and writes are
				// ignored. The property is hidden from the grid.
				return "";
			}
			set {
			}
		}
		[Browsable(false)]
		public override ReportItemCollection ReportItems {
			get {
				// Delegates straight to the body, so the collection returned here is the one
				// stored in the report.
				return item.ReportItems;
			}
			set {
				item.ReportItems = value;
			}
		}

		/// <summary>
		/// Rectangle properties.
		/// </summary>
		[SimpleLocalize("CyraVex.Designer.RDLReport.Common.Properties",
			"CyraVex.Designer.RDLReport.RectangleProperties",
			"CyraVex.Designer.RDLReport.Common.Properties")]
		[MergableProperty(false)]
		public PropertiesElement DesignProperties { get; set; }

		#endregion

		#region constructor
		/// <summary>
		/// Create a body element from a report body.
		/// </summary>
		/// <param name="item">A report body.</param>
		public BodyElement(Body item)
			: base(item, null) {

			this.item = item;
			// Ensures ReportItems never starts out null, so code that adds children can rely on a
			// collection.
			if (item.ReportItems == null)
				item.ReportItems = new ReportItemCollection();

			// Body width and height are in report units and are converted to pixels. The size can
			// still never shrink below 100 by 80 pixels.
			DefaultSize = new Size(ReportLayout.UnitToPixel(item.Width), ReportLayout.UnitToPixel(item.Height));
			MinimumSize = new Size(100, 80);
		}
		#endregion
		#region public methods
		/// <summary>
		/// Paint object.
		/// </summary>
		/// <param name="context">A graphic context.</param>
		public override void OnPaint(GraphicContext context) {
			// The silver outline is drawn first so the edge stays visible even without a border
			// style. Background, border and base painting then follow in that order.
			context.Graphics.DrawRectangle(Pens.Silver, Bounds);
			base.PaintStyleBackground(context, Bounds);
			base.PaintStyleBorder(context, Bounds);
			base.OnPaint(context);
			var rep = ReportLayout.Document.Report;
			// Printable width is the page width minus the left and right margins. For example, a
			// page width of 21 with margins of 2 and 2 gives 17 units before conversion. The
			// dashed lines are drawn in graphics coordinates, not offset by Bounds.
			int w = ReportLayout.UnitToPixel(rep.PageWidth - rep.LeftMargin - rep.RightMargin);
			int h = ReportLayout.UnitToPixel(rep.PageHeight - rep.TopMargin - rep.BottomMargin);
			var p = new Pen(Brushes.Black);
			p.DashStyle = DashStyle.Dash;
			context.Graphics.DrawLine(p, w, 0, w, h);
			context.Graphics.DrawLine(p, 0, h, w, h);
			// The pen is disposed only after both guide lines are drawn.
			p.Dispose();
		}
		/// <summary>
		/// Represent the entire object as a string.
		/// </summary>
		/// <returns>A string representing the object.</returns>
		public override string ToComboString() {
			// Produces text such as "Body: " followed by the element name.
			var sb = new StringBuilder();
			sb.Append(TypeName);
			sb.Append(": ");
			sb.Append(Name);
			return sb.ToString();
		}
		/// <summary>
		/// Return a string that represents the object.
		/// </summary>
		/// <returns>A string representing the object.</returns>
		public override string ToString() {
			return TypeName;
		}

		#endregion

		#region protected methods
		/// <summary>
		/// Restrict what elements can be dropped on other elements.
		/// </summary>
		/// <param name="be">A base element.</param>
		/// <returns>True is the given element can be dropped.</returns>
		protected override bool CanDropObject(BaseElement be) {
			// Only these element kinds are accepted. Anything else dragged onto the body is
			// refused.
			return (be is ChartElement) ||
				(be is Chart2008Element) ||
				(be is ImageElement) ||
				(be is LineElement) ||
				(be is ListElement) ||
				(be is MatrixElement) ||
				(be is TablixElement) ||
				(be is RectangleElement) ||
				(be is TableElement) ||
				(be is TextBoxElement);
		}
		#endregion

		#region public IEditProperties Members
		/// <summary>
		/// Edit properties of the design element itself.
		/// </summary>
		public void EditProperties() {
			// Editing is forwarded to the first item of the layout. If that item is not a
			// ReportElement, nothing happens.
			var element = ReportLayout.Items[0] as ReportElement;
			if (element != null)
				element.EditProperties();
		}
		#endregion
	}
}
