/*
 * Wraps a report-definition Rectangle as a designer element. Its page-break flags and report items
 * read and write the wrapped Rectangle directly. It builds a context menu whose style entries are
 * enabled by how many items the parent has selected, and it paints a silver outline, then the
 * style background and border. Pressing Enter on the selected element opens the properties dialog.
 * Drops of simple items are always accepted, but data regions are refused when the rectangle sits
 * inside a page header or footer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using CyraVex.Document.Template.RDLReport;
using System.Windows.Forms;
using CyraVex.Resources;
using System.Reflection;
using System.Drawing;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Designer.Controls;
using CyraVex.Types.Attribute;

namespace CyraVex.Designer.RDLReport.Element
{
	[TypeConverter(typeof(CyraVex.Designer.RDLReport.TypeConverters.RectangleTypeConverter))]
	public class RectangleElement : StyleElement,IEditProperties
	{
		#region variables
		/// <summary>
		/// The wrapped document object, also passed to the base constructor, so the property
		/// getters and setters here change the document model itself rather than a copy held by
		/// this class.
		/// </summary>
		private CyraVex.Document.Template.RDLReport.Rectangle item;
		#endregion

		#region properties
		/// <summary>
		/// Design properties
		/// </summary>
		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Common.Properties", "CyraVex.Designer.RDLReport.RectangleProperties", "CyraVex.Designer.RDLReport.Common.Properties")]
		[MergableProperty(false)]
		public PropertiesElement DesignProperties
		{
			get;
			set;
		}

		/// <summary>
		/// If PageBreakAtEnd is set to true, a page break occurs after all cells in all visible rows are rendered as part of a tablix layout,
		/// or after the rectangle layout is rendered. Default = false.
		/// </summary>
		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtEnd", "CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtEnd.Description", "Property.Category.Layout")]
		[Browsable(false)]
		public bool PageBreakAtEnd
		{
			get
			{
				return item.PageBreakAtEnd;
			}
			set
			{
				item.PageBreakAtEnd = value;
			}
		}

		/// <summary>
		/// If PageBreakAtStart is set to true, a page break occurs before all cells in the first visible row are rendered as part of a tablix layout,
		/// or before the rectangle layout is rendered. Default = false
		/// </summary>
		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtStart", "CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtStart.Description", "Property.Category.Layout")]
		[Browsable(false)]
		public bool PageBreakAtStart
		{
			get
			{
				return item.PageBreakAtStart;
			}
			set
			{
				item.PageBreakAtStart = value;
			}
		}

		/// <summary>
		/// Gets or sets the items in the rectangle. ReportItems collection.
		/// </summary>
		/// <returns>A <see cref="T:CyraVex.Document.Template.RDLReport.ReportItemCollection"></see> that represents the items in the rectangle. </returns>
		[Browsable(false)]
		public override CyraVex.Document.Template.RDLReport.ReportItemCollection ReportItems
		{
			get
			{
				return item.ReportItems;
			}
			set
			{
				item.ReportItems = value;
			}
		}

		/// <summary>
		/// Used both as the ToString result and as the prefix in ToComboString, so ToComboString
		/// gives "Rectangle: " followed by the element name.
		/// </summary>
		public static string TypeName = "Rectangle";

		#endregion

		#region constructors
		public RectangleElement()
			: this(new CyraVex.Document.Template.RDLReport.Rectangle())
		{
		}
		/// <summary>
		/// Replaces a null ReportItems with an empty collection, so the ReportItems getter and
		/// UpdateVisibilityToggleItemNames can enumerate without a null check.
		/// </summary>
		public RectangleElement(CyraVex.Document.Template.RDLReport.Rectangle item)
			: base(item, null)
		{
			this.item = item;
			if (item.ReportItems == null)
				item.ReportItems = new ReportItemCollection();
		}
		#endregion

		#region functions
		public override ContextMenuStrip GetContextMenuStrip(ContextMenuStrip menu, BaseElement clickedElement)
		{
			// A menu passed in already holds entries from elsewhere, so a separator is added
			// before this element's entries. With null, a new menu is created instead.
			if (menu == null)
				menu = new ContextMenuStrip();
			else
				menu.Items.Add(new ToolStripSeparator());

			int width = 200;
			int height = 22;

			ToolStripMenuItem mi = null;
			// The parent's selection count sets which entries are enabled: Style and both paste
			// entries need at least one selected item, and Copy Style needs exactly one. For
			// example, with two rectangles selected, Copy Style is disabled while the paste
			// entries stay enabled.
			List<ReportItem> iList = GetParentSelectedItems();

			#region properties
			mi = new ToolStripMenuItem();
			mi.Name = "miProperties";
			mi.Size = new System.Drawing.Size(width, height);
			mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
			mi.Click += (mi_Properties);
			mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
			menu.Items.Add(mi);
			#endregion
			#region style
			mi = new ToolStripMenuItem();
			mi.Name = "miStyle";
			mi.Size = new System.Drawing.Size(width, height);
			mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Style");
			mi.Enabled = iList.Count > 0;
			mi.Click += (mi_Style);
			mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
			menu.Items.Add(mi);
			#endregion
			#region copy style
			mi = new ToolStripMenuItem();
			mi.Name = "miStyleCopy";
			mi.Size = new System.Drawing.Size(width, height);
			mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.StyleCopy");
			mi.Click += (mi_StyleCopy);
			mi.Enabled = (iList.Count == 1);
			mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.CopyStyle.ico").ToBitmap();
			menu.Items.Add(mi);
			#endregion
			#region fillstyle paste
			mi = new ToolStripMenuItem();
			mi.Name = "miFillStylePaste";
			mi.Size = new System.Drawing.Size(width, height);
			mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FillStylePaste");
			mi.Click += (mi_TextStylePaste);
			mi.Enabled = iList.Count > 0;
			mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
			menu.Items.Add(mi);
			#endregion
			#region borderstyle paste
			mi = new ToolStripMenuItem();
			mi.Name = "miBorderStylePaste";
			mi.Size = new System.Drawing.Size(width, height);
			mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BorderStylePaste");
			mi.Click += (mi_BorderStylePaste);
			mi.Enabled = iList.Count > 0;
			mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
			menu.Items.Add(mi);
			#endregion

			// The base call receives the clicked element held in the shared drag-drop state, or
			// null when there is none, not the clickedElement argument.
			return base.GetContextMenuStrip(menu, (BaseElement.DragDropProperties != null ? BaseElement.DragDropProperties.ClickedElement : null));
		}

		/// <summary>
		/// Raises the KeyUp event when a key is released
		/// </summary>
		/// <param name="e">A KeyEventArgs that contains the event data.</param>
		public override void OnKeyUp(KeyEventArgs e)
		{
			// Enter on a selected rectangle opens the properties dialog and marks the key handled,
			// so the base handler is skipped. Any other key, or an unselected element, falls
			// through to the base handler.
			if (Selected)
			{
				if (e.KeyCode == Keys.Return)
				{
					e.Handled = true;
					mi_Properties(null, null);
				}
			}
			if (!e.Handled)
				base.OnKeyUp(e);
		}

		/// <summary>
		/// Paint elements on the ReportLayout
		/// </summary>
		/// <param name="context">GraphicContext</param>
		public override void OnPaint(GraphicContext context)
		{
			// The silver outline is drawn first, so the bounds are visible even when the style has
			// no border. The background and border are then painted over it, before the base paint
			// runs.
			context.Graphics.DrawRectangle(Pens.Silver, Bounds);

			PaintStyleBackground(context, Bounds);
			PaintStyleBorder(context, Bounds);

			base.OnPaint(context);
		}

		public override string ToComboString()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(TypeName);
			sb.Append(": ");
			sb.Append(Name);

			return sb.ToString();
		}
		public override string ToString()
		{
			return TypeName;
		}
		#endregion

		#region protected functions
		/// <summary>
		/// bVal becomes true when some ancestor is a HeaderElement or FooterElement. Images, lines,
		/// text boxes and rectangles are accepted anywhere. Tables, lists, matrices, both chart
		/// kinds and tablixes are accepted only outside a header or footer; any other type is
		/// refused. For example, a TableElement dropped on a rectangle inside a page header returns
		/// false.
		/// </summary>
		protected override bool CanDropObject(BaseElement be)
		{
			bool bVal = false;

			BaseElement element = this.Parent;
			// The walk stops at the first header or footer ancestor, or at the root where Parent
			// is null. Afterwards, element is either that ancestor or null.
			while (element != null)
			{
				if (element is HeaderElement || element is FooterElement)
					break;
				element = element.Parent;
			}
			if (element is HeaderElement || element is FooterElement)
				bVal = true;

			if (be is ImageElement)
				return true;
			if (be is LineElement)
				return true;
			if (be is TextBoxElement)
				return true;
			if (be is RectangleElement)
				return true;
			if (be is TableElement)
				return !(bVal);
			if (be is ListElement)
				return !(bVal);
			if (be is MatrixElement)
				return !(bVal);
			if (be is ChartElement)
				return !(bVal);
			if (be is Chart2008Element)
				return !(bVal);
			if (be is TablixElement)
				return !(bVal);
			return false;
		}

		/// <summary>
		/// Only the rectangle's direct report items are visited, and only those with a Visibility
		/// set are passed on with the dictionary.
		/// </summary>
		protected override void UpdateVisibilityToggleItemNames(MultiValuesDictionary dict)
		{
			foreach (ReportItem ri in item.ReportItems)
			{
				if (ri.Visibility != null)
				{
					UpdateVisibilityToggleItemname(dict, ri.Visibility);
				}
			}
		}
		#endregion

		#region events
		void mi_Properties(object sender, EventArgs e)
		{
			EditProperties();
		}
		/// <summary>
		/// Only an OK result marks the layout stream as changed. The property grid is refreshed
		/// whatever the dialog returns.
		/// </summary>
		public void EditProperties()
		{
			RectangleProperties dlg = new RectangleProperties(item, this.ReportLayout, this.DataSetName, this.Parent);
			if (dlg.ShowDialog() == DialogResult.OK)
				this.ReportLayout.SetStreamChanged();

			this.UpdatePropertyGrid();
		}
		#endregion
	}
}
