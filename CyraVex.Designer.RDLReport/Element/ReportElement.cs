/*
 * Represents the whole report on the design surface. It wraps the document's Report object and
 * builds page header, body and page footer child elements, stacked top to bottom at the report's
 * width. It keeps the Report's unit sizes and the pixel bounds in step in both directions. Child
 * resizes come in through UpdateParentSizeFromChild, and surface resizes through SetSize. Both
 * then recompute the report size from its parts, re-lay out the children and resize the document,
 * in that order. The element also supplies the context menu, the header/footer toggles, the
 * properties dialog and arrow-key navigation between parts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Types;
using CyraVex.Types.Attribute;
using CyraVex.Designer.Shared;
using CyraVex.Document.Template.RDLReport;

using CyraVex.Designer.Controls.Layout;
using CyraVex.Designer.RDLReport.Editors;
using CyraVex.Resources;
using Rectangle = System.Drawing.Rectangle;

namespace CyraVex.Designer.RDLReport.Element
{
	/// <summary>
	/// Root element of the report tree. The left margin holds a strip of part icons, and the other
	/// three margins are selection border around the report area.
	/// </summary>
	public class ReportElement:StyleElement,IEditProperties
	{
		/// <summary>
		/// Shown by ToString and used as the prefix of ToComboString.
		/// </summary>
		public static string TypeName = "Report";

		public static Unit ReportWidth = new Unit(720);
		/// <summary>
		/// Used by ToggleHeader as the height of a newly created page header.
		/// </summary>
		public static Unit ReportHeaderHeight = new Unit(40);
		public static Unit ReportBodyHeight = new Unit(400);
		/// <summary>
		/// Used by ToggleFooter as the height of a newly created page footer.
		/// </summary>
		public static Unit ReportFooterHeight = new Unit(40);
		/// <summary>
		/// Left margin in pixels. OnPaint draws the per-part strips in this space, and it is added
		/// to every width derived from the report.
		/// </summary>
		public static int RowHeaderPixels = 22;
		/// <summary>
		/// Top, right and bottom margin in pixels.
		/// </summary>
		public static int SelectionBorderPixels = 6;

		/// <summary>
		/// The document's Report, the same object passed to the base constructor. All part sizes
		/// are read from and written back to it.
		/// </summary>
		private Report item;

		[System.ComponentModel.Browsable(false)]
		public override bool Active
		{
			get{ return true; }
		}

		[SimpleLocalizeAttribute("Property.RenderType.Name",
			"Property.RenderType.Description",
			"Property.Category.Layout")]
		[System.ComponentModel.DefaultValue(ReportDocumentLayout.RenderTypeEnum.NotSet)]
		[SimpleMethodAttribute("RenderTypeController")]
		public ReportDocumentLayout.RenderTypeEnum RenderType
		{
			// Proxies the document's render type. It reads as NotSet when there is no layout, and
			// the setter does nothing in that case.
			get
			{
				if (Layout != null)
					return Layout.Document.RenderType;
				else
					return ReportDocumentLayout.RenderTypeEnum.NotSet;
			}
			set
			{
				if (Layout != null)
					Layout.Document.RenderType = value;
			}
		}

		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Common.Properties",
			"CyraVex.Designer.RDLReport.RectangleProperties",
			"CyraVex.Designer.RDLReport.Common.Properties")]
		[System.ComponentModel.MergableProperty(false)]
		public PropertiesElement DesignProperties { get; set; }


		/// <summary>
		/// Named in the property's SimpleMethodAttribute. It hides RenderType from the property
		/// grid while there is no layout to store it in.
		/// </summary>
		private void RenderTypeController(SimpleAttributes sa)
		{
			sa.IsBrowsable = (this.Layout != null);
		}

		/// <summary>
		/// Registers itself on the document first, then sizes itself as report pixels plus margins.
		/// With margins of 22, 6, 6 and 6, MinimumSize is 100+22+6 = 128 by 100+6+6 = 112 pixels.
		/// </summary>
		public ReportElement(ReportDocumentLayout document) : base(document.Report,null)
		{
			document.ReportElement = this;
			this.item=document.Report;
			Clipped = false;
			ParentMove = true;
			NoResize = true;
			Transform=Controls.Layout.TransformType.Move;
			DefaultSize = new Size(
				ReportLayout.UnitToPixel(item.Width)+ 
				GetMarginLeft()+
				GetMarginRight(),
				ReportLayout.UnitToPixel(item.Height)+
				GetMarginTop()+
				GetMarginBottom());
			MinimumSize = new Size(
				100+ 
				GetMarginLeft()+
				GetMarginRight(),
				100+
				GetMarginTop()+
				GetMarginBottom());
		}

		/// <summary>
		/// Rebuilds the part children from scratch in header, body, footer order.
		/// UpdateChildrenSizes and OnKeyUp depend on this index order.
		/// </summary>
		public void CreateChildrens()
		{
			int x = 0;
			int y = 0;
			int h = 0;
			// Every part spans the full report width. Heights accumulate in y, so a 40-pixel
			// header puts the body at y=40, and a 400-pixel body puts the footer at y=440.
			int w = ReportLayout.UnitToPixel(this.item.Width);

			Dictionary<string, ChartElement.RDLChartItem> cyravexCharts = new Dictionary<string, ChartElement.RDLChartItem>();
			// Chart instances are gathered by name before Childs.Clear, so that the rebuilt
			// ChartElements can be given back the same chart objects.
			CollectCharts(this, cyravexCharts);

			Childs.Clear();

			if (item.PageHeader != null)
			{
				h = ReportLayout.UnitToPixel(item.PageHeader.Height);
				BaseElement un = new HeaderElement(item.PageHeader);
				un.ParentMove = true;
				un.ParentResizeAware = true;
				un.ParentMenu = true;
				un.ZIndex = 1;
				this.AddChild(un);
				un.Bounds = new Rectangle(x, y, w, h);
				y += h;
			}
			if (item.Body != null)
			{
				h = ReportLayout.UnitToPixel(item.Body.Height);
				BaseElement un = new BodyElement(item.Body);
				un.ParentMove = true;
				un.ParentResizeAware = true;
				un.ParentMenu = true;
				un.ZIndex = 1;
				this.AddChild(un);
				un.Bounds = new Rectangle(x, y, w, h);
				y += h;
			}
			if (item.PageFooter != null)
			{
				h = ReportLayout.UnitToPixel(item.PageFooter.Height);
				BaseElement un = new FooterElement(item.PageFooter);
				un.ParentMove = true;
				un.ParentResizeAware = true;
				un.ParentMenu = true;
				un.ZIndex = 1;
				this.AddChild(un);
				un.Bounds = new Rectangle(x, y, w, h);
				y += h;
			}

			if (cyravexCharts.Count > 0)
			{
				ApplyCharts(this, cyravexCharts);
			}
		}

		/// <summary>
		/// Walks the element tree depth first. A ChartElement whose name was collected gets its
		/// stored chart back, and the chart's bounds are set to the element's new Bounds. The walk
		/// does not descend below a matched chart.
		/// </summary>
		void ApplyCharts(BaseElement item, Dictionary<string, ChartElement.RDLChartItem> cyravexCharts)
		{
			ChartElement element = item as ChartElement;
			if (element != null && cyravexCharts.ContainsKey(element.Name))
			{
				element.ActualChart = cyravexCharts[element.Name];
				// A chart collected as null stays null, so its bounds are not touched.
				if (element.ActualChart != null)
				{
					element.ActualChart.Bounds = element.Bounds;
				}
			}
			else if (item.Childs != null)
			{
				foreach (BaseElement found in item.Childs)
				{
					ApplyCharts(found, cyravexCharts);
				}
			}
		}

		/// <summary>
		/// Records each ChartElement's ActualChart, null included, keyed by Name. Dictionary.Add
		/// throws ArgumentException if two charts share a name.
		/// </summary>
		void CollectCharts(BaseElement item, Dictionary<string, ChartElement.RDLChartItem> cyravexCharts)
		{
			ChartElement element = item as ChartElement;
			if (element != null)
			{
				cyravexCharts.Add(element.Name, element.ActualChart);
			}
			else if (item.Childs != null)
			{
				foreach (BaseElement found in item.Childs)
				{
					CollectCharts(found, cyravexCharts);
				}
			}
		}

		/// <summary>
		/// Appends to the given menu after a separator, or starts a new one. With a clicked child,
		/// the style items act on the selected items and Paste targets that child. Without one, the
		/// items act on the selected parent items. Both cases end with the properties item.
		/// </summary>
		public override ContextMenuStrip GetContextMenuStrip(ContextMenuStrip menu, BaseElement clickedElement)
		{
			if (menu == null)
				menu = new ContextMenuStrip();
			else
				menu.Items.Add(new ToolStripSeparator());

			int w = 200;
			int h = 22;

			ToolStripMenuItem mi;
			List<ReportItem> selected_items = GetSelectedItems();
			List<ReportItem> selected_parent_items = GetParentSelectedItems();
			bool header = item.PageHeader != null;
			bool footer = item.PageFooter != null;

			if (clickedElement != null)
			{
				// Style
				mi = new ToolStripMenuItem();
				mi.Name = "miStyle";
				mi.Size = new Size(w, h);
				mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Style");
				mi.Click += new EventHandler(mi_ChildStyle);
				mi.Enabled = true;
				mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
				menu.Items.Add(mi);

				// Copy Style
				mi = new ToolStripMenuItem();
				mi.Name = "miStyleCopy";
				mi.Size = new Size(w, h);
				mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.StyleCopy");
				mi.Click += new EventHandler(mi_ChildStyleCopy);
				// Copying a style needs exactly one source item, so more or fewer selected items
				// disable it.
				mi.Enabled = (selected_items.Count == 1);
				mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.CopyStyle.ico").ToBitmap();
				menu.Items.Add(mi);

				// Paste Text Style
				mi = new ToolStripMenuItem();
				mi.Name = "miFillStylePaste";
				mi.Size = new Size(w, h);
				mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FillStylePaste");
				mi.Click += new EventHandler(mi_ChildTextStylePaste);
				mi.Enabled = (selected_items.Count > 0);
				mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
				menu.Items.Add(mi);

				// Paste Border Style
				mi = new ToolStripMenuItem();
				mi.Name = "miBorderStylePaste";
				mi.Size = new Size(w, h);
				mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BorderStylePaste");
				mi.Click += new EventHandler(mi_ChildBorderStylePaste);
				mi.Enabled = (selected_items.Count > 0);
				mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
				menu.Items.Add(mi);

				menu.Items.Add(new ToolStripSeparator());

				// Page Header
				mi = new ToolStripMenuItem();
				mi.Name = "miToggleHeader";
				mi.Size = new Size(w, h);
				mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportElement.ReportHeader");
				mi.Click += new EventHandler(this.mi_ToggleHeader);
				mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.TableHeader.ico").ToBitmap();
				// The check mark shows whether the part exists, and clicking removes or adds it.
				mi.Checked = header;
				mi.Enabled = true;
				menu.Items.Add(mi);

				// Page Footer
				mi = new ToolStripMenuItem();
				mi.Name = "miToggleFooter";
				mi.Size = new Size(w, h);
				mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportElement.ReportFooter");
				mi.Click += new EventHandler(this.mi_ToggleFooter);
				mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.TableFooter.ico").ToBitmap();
				mi.Checked = footer;
				mi.Enabled = true;
				menu.Items.Add(mi);

				mi = new ToolStripMenuItem();
				mi.Name = "miPaste";
				mi.Size = new Size(w, h);
				mi.Click += new EventHandler(clickedElement.mi_Paste);
				mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Paste.ico").ToBitmap();
				mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Paste");
				// Paste needs something on the shared object clipboard and a clicked element that
				// can hold report items.
				mi.Enabled = BaseElement.objectClipboard.Count > 0 && clickedElement.ReportItems != null;
				menu.Items.Add(mi);
			}
			else
			{
				// Style parent
				mi = new ToolStripMenuItem();
				mi.Name = "miStyle";
				mi.Size = new Size(w, h);
				mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Style");
				mi.Click += new EventHandler(mi_Style);
				mi.Enabled = (selected_parent_items.Count > 0);
				mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
				menu.Items.Add(mi);

				// Copy Style Parent
				mi = new ToolStripMenuItem();
				mi.Name = "miStyleCopy";
				mi.Size = new Size(w, h);
				mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.StyleCopy");
				mi.Click += new EventHandler(mi_StyleCopy);
				mi.Enabled = (selected_parent_items.Count == 1);
				mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.CopyStyle.ico").ToBitmap();
				menu.Items.Add(mi);

				// Paste Text Style
				mi = new ToolStripMenuItem();
				mi.Name = "miFillStylePaste";
				mi.Size = new Size(w, h);
				mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FillStylePaste");
				mi.Click += new EventHandler(mi_TextStylePaste);
				mi.Enabled = (selected_parent_items.Count > 0);
				mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
				menu.Items.Add(mi);

				// Paste Border Style
				mi = new ToolStripMenuItem();
				mi.Name = "miBorderStylePaste";
				mi.Size = new Size(w, h);
				mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BorderStylePaste");
				mi.Click += new EventHandler(mi_BorderStylePaste);
				mi.Enabled = (selected_parent_items.Count > 0);
				mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
				menu.Items.Add(mi);

				menu.Items.Add(new ToolStripSeparator());

				// Page Header
				mi = new ToolStripMenuItem();
				mi.Name = "miToggleHeader";
				mi.Size = new Size(w, h);
				mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportElement.ReportHeader");
				mi.Click += new EventHandler(this.mi_ToggleHeader);
				mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.TableHeader.ico").ToBitmap();
				mi.Checked = header;
				menu.Items.Add(mi);

				// Page Footer
				mi = new ToolStripMenuItem();
				mi.Name = "miToggleFooter";
				mi.Size = new Size(w, h);
				mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ReportElement.ReportFooter");
				mi.Click += new EventHandler(this.mi_ToggleFooter);
				mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.TableFooter.ico").ToBitmap();
				mi.Checked = footer;
				menu.Items.Add(mi);
			}

			menu.Items.Add(new ToolStripSeparator());

			mi = new ToolStripMenuItem();
			mi.Name = "miReportSettings";
			mi.Size = new Size(w, h);
			mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
			mi.Click += new EventHandler(miReportSettings_Click);
			mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
			menu.Items.Add(mi);

			return menu;
		}

		/// <summary>
		/// Converts only a document still at RDL2005. Any other version, or a missing layout or
		/// document, leaves things unchanged.
		/// </summary>
		void mi_ConvertRDL2005ToRDL2008Click(object sender, EventArgs e)
		{
			if (ReportLayout != null && ReportLayout.Document != null && ReportLayout.Document.Version == RDLVersion.Version.RDL2005)
			{
				ReportLayout.ConvertToRDL2008();
			}
		}

		/// <summary>
		/// The style background fills only the area inside the margins, while the border spans the
		/// full bounds. Children are painted last by the base call, so they appear over both.
		/// </summary>
		public override void OnPaint(GraphicContext context)
		{
			context.Graphics.DrawRectangle(Pens.Silver, Bounds);
			Rectangle margin = this.Bounds;
			margin.Offset(this.GetMarginLeft(), this.GetMarginTop());
			margin.Width -= this.GetMarginLeft() + this.GetMarginRight();
			margin.Height -= this.GetMarginTop() + this.GetMarginBottom();
			PaintStyleBackground(context, margin);
			PaintStyleBorder(context, this.Bounds);
			// With margins of 22 and 6, the strip starts 16 pixels left of the report's left edge
			// and is 16 pixels wide, so it ends where the report content begins. The height of 10
			// is replaced for each part.
			Rectangle rect = new Rectangle(
				ReportLayout.UnitToPixel(Left) - this.GetMarginLeft() + this.GetMarginRight(),
				ReportLayout.UnitToPixel(Top),
				GetMarginLeft() - this.GetMarginRight(),
				10);
			if (item.PageHeader != null)
			{
				rect.Height = ReportLayout.UnitToPixel(item.PageHeader.Height);
				SolidBrush brush = new SolidBrush(SystemColors.ButtonFace);
				context.Graphics.FillRectangle(brush, rect);
				context.Graphics.DrawRectangle(Pens.Silver, rect);
				PaintRowType(context.Graphics, rect, ReportPartEnum.Header);
				// Moving down by this part's height keeps each strip level with the child element
				// for the same part.
				rect.Offset(0, rect.Height);
				brush.Dispose();
			}
			if (item.Body != null)
			{
				rect.Height = ReportLayout.UnitToPixel(item.Body.Height);
				SolidBrush brush = new SolidBrush(SystemColors.ButtonFace);
				context.Graphics.FillRectangle(brush, rect);
				context.Graphics.DrawRectangle(Pens.Silver, rect);
				PaintRowType(context.Graphics, rect, ReportPartEnum.Body);
				rect.Offset(0, rect.Height);
				brush.Dispose();
			}
			if (item.PageFooter != null)
			{
				rect.Height = ReportLayout.UnitToPixel(item.PageFooter.Height);
				SolidBrush brush = new SolidBrush(SystemColors.ButtonFace);
				context.Graphics.FillRectangle(brush, rect);
				context.Graphics.DrawRectangle(Pens.Silver, rect);
				PaintRowType(context.Graphics, rect, ReportPartEnum.Footer);
				rect.Offset(0, rect.Height);
				brush.Dispose();
			}
			base.OnPaint(context);
		}

		/// <summary>
		/// Only arrow keys are considered. Once a selected part is found, any arrow key is
		/// consumed, but only Up and Down with a neighbour in that direction move the selection.
		/// </summary>
		public override void OnKeyUp(KeyEventArgs e)
		{
			bool keyAllowed = false;
			switch (e.KeyCode)
			{
				case Keys.Up : keyAllowed = true; break;
				case Keys.Down : keyAllowed = true; break;
				case Keys.Left : keyAllowed = true; break;
				case Keys.Right : keyAllowed = true; break;
			}

			if (keyAllowed)
			{
				BaseElement element = null;
				// Scans from the last child, so if several parts are selected the lowest one
				// decides. Up from the body with a header present, for example, selects the
				// header.
				for (int i = this.Childs.Count - 1; i > -1; i--)
				{
					if (this.Childs[i].Selected)
					{
						e.Handled = true;
						if (e.KeyCode == Keys.Up && i > 0)
						{
							element = this.Childs[i - 1];
							break;
						}
						else if (e.KeyCode == Keys.Down && i < this.Childs.Count - 1)
						{
							element = this.Childs[i + 1];
							break;
						}
						break;
					}
				}
				if (element != null)
				{
					this.ReportLayout.DeselectAllItems();
					// Walks to the root, so that selections under other parents anywhere in the
					// tree are cleared before the new part is selected.
					BaseElement topParent = this;
					while (topParent.Parent != null)
					{
						topParent = topParent.Parent;
					}
					this.DeselectElementWithDifferentParent(topParent, null);
					element.Selected = true;
					this.UpdatePropertyGrid();
					this.ReportLayout.UpdateButtonsFromElements();
				}
			}
			if (!e.Handled)
				base.OnKeyUp(e);
		}

		public override void UpdateParentSize(DragDropProperties ddProperties)
		{
			// Only the first dragged element is used. The old size is passed as zero.
			this.UpdateParentSizeFromChild(ddProperties.DraggedElements[0], 0, 0);
		}

		/// <summary>
		/// All parts share one width, so the child's pixel width is written to every present part.
		/// Height changes only on the part this element represents. Each value keeps its existing
		/// unit type.
		/// </summary>
		public override void UpdateParentSizeFromChild(BaseElement element, int oldWidth, int oldHeight)
		{
			Rectangle bounds = element.Bounds;
			if (item.PageHeader != null)
			{
				item.PageHeader.Width = ReportLayout.UnitFromPixel(bounds.Width, item.PageHeader.Width.Type);
				if (item.PageHeader == element.Item)
					item.PageHeader.Height = ReportLayout.UnitFromPixel(bounds.Height, item.PageHeader.Height.Type);
			}
			if (item.Body != null)
			{
				item.Body.Width = ReportLayout.UnitFromPixel(bounds.Width, item.Body.Width.Type);
				if (item.Body == element.Item)
					item.Body.Height = ReportLayout.UnitFromPixel(bounds.Height, item.Body.Height.Type);
			}
			if (item.PageFooter != null)
			{
				item.PageFooter.Width = ReportLayout.UnitFromPixel(bounds.Width, item.PageFooter.Width.Type);
				if (item.PageFooter == element.Item)
					item.PageFooter.Height = ReportLayout.UnitFromPixel(bounds.Height, item.PageFooter.Height.Type);
			}
			this.UpdateReportSizeFromParts();
			this.UpdateChildrenSizes();
			this.ReportLayout.Document.Resize();
		}

		/// <summary>
		/// Report height is the sum of the present parts' heights, and report width is the widest
		/// part. With parts of 40, 400 and 40 high, the height is 480. With no parts, both are zero
		/// in the report's own unit types.
		/// </summary>
		public void UpdateReportSizeFromParts()
		{
			Unit height = new Unit(0, this.Height.Type);
			Unit width = new Unit(0, this.Width.Type);
			if (item.PageHeader != null)
			{
				height += item.PageHeader.Height;
				width = new Unit(0, this.Width.Type) + item.PageHeader.Width;
			}
			if (item.Body != null)
			{
				height += item.Body.Height;
				if (item.Body.Width > width)
				{
					width = new Unit(0, this.Width.Type) + item.Body.Width;
				}
			}
			if (item.PageFooter != null)
			{
				height += item.PageFooter.Height;
				if (item.PageFooter.Width > width)
				{
					width = new Unit(0, this.Width.Type) + item.PageFooter.Width;
				}
			}
			item.Width = width;
			item.Height = height;
		}

		public override string ToComboString()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(TypeName);
			result.Append(": ");
			result.Append(this.Name);

			return result.ToString();
		}

		public override string ToString()
		{
			return TypeName;
		}

		/// <summary>
		/// Rebuilds the part children whenever the element's context is set.
		/// </summary>
		protected override void AfterSetContext()
		{
			CreateChildrens();
		}

		/// <summary>
		/// Places the element's origin one margin above and left of the report's Left/Top, so the
		/// content area lines up with the report position.
		/// </summary>
		protected override Point GetLocation()
		{
			Point p = new Point();
			p.X = ReportLayout.UnitToPixel(item.Left) - this.GetMarginLeft();
			p.Y = ReportLayout.UnitToPixel(item.Top) - this.GetMarginTop();
			return p;
		}

		/// <summary>
		/// Same formula as DefaultSize: content pixels plus the margins on each side.
		/// </summary>
		protected override Size GetSize()
		{
			Size s = new Size();
			s.Width = ReportLayout.UnitToPixel(item.Width)+ 
				GetMarginLeft() + 
				GetMarginRight();
			s.Height = ReportLayout.UnitToPixel(item.Height)+
				GetMarginTop() +
				GetMarginBottom();
			return s;
		}

		protected override int GetMarginBottom()
		{
			return SelectionBorderPixels;
		}

		protected override int GetMarginLeft()
		{
			return RowHeaderPixels;
		}

		protected override int GetMarginRight()
		{
			return SelectionBorderPixels;
		}

		protected override int GetMarginTop()
		{
			return SelectionBorderPixels;
		}

		/// <summary>
		/// The requested point is ignored. Left/Top are pinned to the margin widths, so GetLocation
		/// then yields 22-22 = 0 and 6-6 = 0, keeping the element at the origin.
		/// </summary>
		protected override void SetLocation(Point value)
		{
			item.Left = ReportLayout.UnitFromPixel(GetMarginLeft(), item.Left.Type);
			item.Top = ReportLayout.UnitFromPixel(GetMarginTop(), item.Top.Type);
		}

		/// <summary>
		/// The body absorbs the whole size change and requires item.Body to exist. With header 40,
		/// body 400 and footer 40 (report 480) and a new content height of 580, the body becomes
		/// 400+580-480 = 500. The total is then recomputed as 580.
		/// </summary>
		protected override void SetSize(Size value)
		{
			Unit width = ReportLayout.UnitFromPixel(value.Width - this.GetMarginLeft() - this.GetMarginRight(), item.Width.Type);
			if (width.Type != item.Width.Type)
				width = width.ConvertTo(item.Width.Type);
			Unit dif = (item.Body.Width + width) - item.Width;
			// MinimumSize already includes the margins, so with the current constants the body is
			// clamped to at least 128 by 112 pixels.
			if (ReportLayout.UnitToPixel(dif) < MinimumSize.Width)
				dif = ReportLayout.UnitFromPixel(MinimumSize.Width, dif.Type);
			item.Body.Width = dif;
			item.Width = dif;

			Unit height = ReportLayout.UnitFromPixel(value.Height - this.GetMarginTop() - this.GetMarginBottom(), item.Height.Type);
			if (height.Type != item.Height.Type)
				height = height.ConvertTo(item.Height.Type);
			Unit dif2 = (item.Body.Height + height) - item.Height;
			if (ReportLayout.UnitToPixel(dif2) < MinimumSize.Height)
				dif2 = ReportLayout.UnitFromPixel(MinimumSize.Height, dif2.Type);
			item.Body.Height = dif2;
			this.UpdateReportSizeFromParts();
			this.UpdateChildrenSizes();
			this.ReportLayout.Document.Resize();
		}

		/// <summary>
		/// Repositions the existing children without rebuilding them, assuming they sit in header,
		/// body, footer order. The pos check skips assignment when there are fewer children than
		/// present parts.
		/// </summary>
		protected void UpdateChildrenSizes()
		{
			int x = 0;
			int y = 0;
			int h = 0;
			int w = ReportLayout.UnitToPixel(this.item.Width);
			int pos = 0;
			if (item.PageHeader != null)
			{
				h = ReportLayout.UnitToPixel(item.PageHeader.Height);
				if (pos < Childs.Count)
					Childs[pos++].Bounds = new Rectangle(x, y, w, h);
				y += h;
			}
			if (item.Body != null)
			{
				h = ReportLayout.UnitToPixel(item.Body.Height);
				if (pos < Childs.Count)
					Childs[pos++].Bounds = new Rectangle(x, y, w, h);
				y += h;
			}
			if (item.PageFooter != null)
			{
				h = ReportLayout.UnitToPixel(item.PageFooter.Height);
				if (pos < Childs.Count)
					Childs[pos++].Bounds = new Rectangle(x, y, w, h);
				y += h;
			}
		}

		/// <summary>
		/// Marks the layout as changed only when the dialog closes with OK. The dialog is disposed
		/// either way.
		/// </summary>
		private void miReportSettings_Click(object sender, EventArgs e)
		{
			using (ReportPropertiesDialog dlg = new ReportPropertiesDialog(this.ReportLayout))
			{
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					this.ReportLayout.SetStreamChanged();
				}
			}
		}

		/// <summary>
		/// The report size is recomputed first, because CreateChildrens reads item.Width for the
		/// part width. The document is resized only after the children exist.
		/// </summary>
		public void ResetRaportAfterHeaderFooterChange()
		{
			UpdateReportSizeFromParts();
			CreateChildrens();
			this.ReportLayout.Document.Resize();

		}
		/// <summary>
		/// Toggles the footer, rebuilds the layout, refreshes the property grid and marks the
		/// layout as changed.
		/// </summary>
		private void mi_ToggleFooter(object sender, EventArgs e)
		{
			ToggleFooter();
			ResetRaportAfterHeaderFooterChange();
			UpdatePropertyGrid();
			this.ReportLayout.SetStreamChanged();
		}

		private void mi_ToggleHeader(object sender, EventArgs e)
		{
			ToggleHeader();
			ResetRaportAfterHeaderFooterChange();
			this.UpdatePropertyGrid();
			this.ReportLayout.SetStreamChanged();
		}

		/// <summary>
		/// Draws a small icon for the part type inside its strip. The clip is narrowed to the strip
		/// so a short part cannot spill into its neighbour, and the previous clip is restored
		/// afterwards.
		/// </summary>
		private void PaintRowType(Graphics g, Rectangle rec, ReportPartEnum part)
		{
			RectangleF clip = g.ClipBounds;
			g.SetClip(rec);
			// Header icon: a navy bar above a white ruled block.
			if (part == ReportPartEnum.Header)
			{
				g.FillRectangle(Brushes.Navy, rec.X + 3, rec.Y + 3, 12, 2);
				g.FillRectangle(Brushes.White, rec.X + 3, rec.Y + 5, 12, 5);
				g.DrawLine(Pens.LightGray, rec.X + 3, rec.Y + 5, rec.X + 3, rec.Y + 10);
				g.DrawLine(Pens.LightGray, rec.X + 6, rec.Y + 5, rec.X + 6, rec.Y + 10);
				g.DrawLine(Pens.LightGray, rec.X + 10, rec.Y + 5, rec.X + 10, rec.Y + 10);
				g.DrawLine(Pens.LightGray, rec.X + 14, rec.Y + 5, rec.X + 14, rec.Y + 10);
			}
			else if (part == ReportPartEnum.Body)
			{
				// Body icon: three black bars.
				g.FillRectangle(Brushes.Black, rec.X + 4, rec.Y + 3, 10, 2);
				g.FillRectangle(Brushes.Black, rec.X + 4, rec.Y + 6, 10, 2);
				g.FillRectangle(Brushes.Black, rec.X + 4, rec.Y + 9, 10, 2);

			}
			else if (part == ReportPartEnum.Footer)
			{
				// Footer icon: a white ruled block with a navy bar beneath it, the header icon
				// flipped.
				g.FillRectangle(Brushes.White, rec.X + 3, rec.Y + 3, 12, 5);
				g.DrawLine(Pens.LightGray, rec.X + 3, rec.Y + 3, rec.X + 3, rec.Y + 8);
				g.DrawLine(Pens.LightGray, rec.X + 6, rec.Y + 3, rec.X + 6, rec.Y + 8);
				g.DrawLine(Pens.LightGray, rec.X + 10, rec.Y + 3, rec.X + 10, rec.Y + 8);
				g.DrawLine(Pens.LightGray, rec.X + 14, rec.Y + 3, rec.X + 14, rec.Y + 8);
				g.FillRectangle(Brushes.Navy, rec.X + 3, rec.Y + 9, 12, 2);
			}
			g.SetClip(clip);
		}

		/// <summary>
		/// Adds a footer of ReportFooterHeight when there is none. Otherwise it sets the footer to
		/// null, dropping it and its contents from the report.
		/// </summary>
		private void ToggleFooter()
		{
			if (item.PageFooter == null)
				item.PageFooter = new PageFooter(ReportFooterHeight);
			else
				item.PageFooter = null;
		}

		/// <summary>
		/// Adds a header of ReportHeaderHeight when there is none. Otherwise it sets the header to
		/// null, removing it from the report.
		/// </summary>
		private void ToggleHeader()
		{
			if (item.PageHeader == null)
				item.PageHeader = new PageHeader(ReportHeaderHeight);
			else
				item.PageHeader = null;
		}

		/// <summary>
		/// Opens the same properties dialog as the context menu item. The handler does not read its
		/// event arguments, so passing null is harmless.
		/// </summary>
		public void EditProperties()
		{
			this.miReportSettings_Click(this, null);
		}

	}
}
