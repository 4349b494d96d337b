/*
 * Wraps an RDL List report item as a designer element: nearly every property reads and writes
 * straight through to the wrapped List in the item field, so the element and the document model
 * share one object. The constructors make sure ReportItems exists before any member touches it.
 * Designer callbacks build the right-click menu, paint the background and border, decide which
 * element kinds may be dropped inside, and keep group and visibility-toggle names in step with the
 * element name. Naming an empty list that has no stored wizard data opens the list wizard straight
 * away.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using CyraVex.Document.Template.RDLReport;
using CyraVex.DataEngine;
using CyraVex.Types.Attribute;
using CyraVex.Resources;
using CyraVex.Designer.RDLReport.Wizard;
using CyraVex.Designer.RDLReport.TypeConverters;
using CyraVex.Types;
using CyraVex.Objects;
using CyraVex.Designer.Controls;
using CyraVex.Designer.Controls.Layout;

namespace CyraVex.Designer.RDLReport.Element
{
	public class ListElement : StyleElement, IEditProperties
	{
		#region Member
		#region private
		/// <summary>
		/// The wrapped List that the pass-through properties dereference; the constructor sets it
		/// and the List setter can replace it.
		/// </summary>
		List item;
		#endregion
		#region public static
		/// <summary>
		/// Shared label used by ToString and as the prefix of ToComboString.
		/// </summary>
		public static string TypeName = "List";
		#endregion
		#region public
		#region List
		[TypeConverter(typeof(BaseElementDataSetNamesValuesConverter))]
        [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Data.DataSetName", "CyraVex.Designer.RDLReport.Property.Data.DataSetName.Description", "Property.Category.Data")]
		[Browsable(false)]
		public override string DataSetName
		{
			get
			{
				return item.DataSetName;
			}

			// Writes the list and the base element so both hold the same name; the getter reads
			// only the list's value.
			set
			{
                item.DataSetName = value;

				base.DataSetName = value;
			}
		}
		[Browsable(false)]
		public DataElementOutputEnum DataInstanceElementOutput
		{
			get
			{
				return item.DataInstanceElementOutput;
			}

			set
			{
				item.DataInstanceElementOutput = value;
			}
		}
		[Browsable(false)]
		public string DataInstanceName
		{
			get
			{
				return item.DataInstanceName;
			}

			set
			{
				item.DataInstanceName = value;
			}
		}
		[Browsable(false)]
		public Grouping Grouping
		{
			get
			{
				return item.Grouping;
			}

			set
			{
				item.Grouping = value;
			}
		}
		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.Layout.KeepTogether", "CyraVex.Designer.RDLReport.Property.Layout.KeepTogether.Description", "Property.Category.Layout")]
		[Browsable(false)]
		public bool KeepTogether
		{
			get
			{
				return item.KeepTogether;
			}

			set
			{
                item.KeepTogether = value;
			}
		}
		[Browsable(false)]
		public List List
		{
			get { return item; }
			set { item = value; }
		}
		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.Data.NoRows", "CyraVex.Designer.RDLReport.Property.Data.NoRows.Description", "Property.Category.Data")]
		[Browsable(false)]
		public string NoRows
		{
			get
			{
				return item.NoRows;
			}

			set
			{
                item.NoRows = value;
			}
		}
		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.International.NumeralVariant", "CyraVex.Designer.RDLReport.Property.International.NumeralVariant.Description", "Property.Category.International")]
		[Browsable(false)]
		public int NumeralVariant
		{
			get
			{
				return item.Style.NumeralVariant;
			}

			// Clamps the value into 1..7 before storing it on the list's style: 0 is stored as 1,
			// 9 as 7, and 4 is kept as 4.
			set
			{
				if (value < 1)
				{
                    item.Style.NumeralVariant = 1;
					return;
				}

				if (value > 7)
				{
                    item.Style.NumeralVariant = 7;
					return;
				}

                item.Style.NumeralVariant = value;
			}
		}
		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtEnd", "CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtEnd.Description", "Property.Category.Layout")]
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
		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtStart", "CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtStart.Description", "Property.Category.Layout")]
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
		[Browsable(false)]
		public override ReportItemCollection ReportItems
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
		[Browsable(false)]
		public Sorting Sorting
		{
			get
			{
				return item.Sorting;
			}

			set
			{
                item.Sorting = value;
			}
		}

		/// <summary>
		/// MergableProperty(false) keeps this entry out of the property grid when several elements
		/// are selected at once.
		/// </summary>
		[SimpleLocalize("CyraVex.Designer.RDLReport.Common.Properties", "CyraVex.Designer.RDLReport.ListProperties", "CyraVex.Designer.RDLReport.Common.Properties")]
		[MergableProperty(false)]
        public PropertiesElement DesignProperties { get; set; }
		#endregion
		#endregion
		#endregion

		#region static constructor
		#endregion

		#region constructor

		public ListElement()
			: this(new List())
		{
		}

		/// <summary>
		/// Passes the list to the base with a null second argument, then creates an empty
		/// ReportItems collection if the list has none. This lets Count and foreach in AfterSetName
		/// and UpdateVisibilityToggleItemNames run without a null check.
		/// </summary>
		public ListElement(List item)
			: base(item, null)
		{
			this.item = item;

			if (item.ReportItems == null) item.ReportItems = new ReportItemCollection();

			ParentDataSet = false;
		}
		#endregion

		#region destructor
		#endregion

		#region operator
		#endregion

		#region CyraVex.Designer.Controls.Layout.BaseElement event methods

		#region ContextMenu
		/// <summary>
		/// Adds the list entries to a menu passed in by the caller, or starts a new one. The
		/// separator goes in only when earlier entries exist. The entries that act on a selection
		/// are enabled from GetParentSelectedItems: Style and both paste entries need at least one
		/// selected item, and StyleCopy needs exactly one. With two items selected, Style is
		/// enabled but StyleCopy is not.
		/// </summary>
		public override ContextMenuStrip GetContextMenuStrip(ContextMenuStrip menu, BaseElement clickedElement)
		{
			if (menu == null)
				menu = new ContextMenuStrip();
			else
				menu.Items.Add(new ToolStripSeparator());

			int itemWidth = 200;
			int itemHeight = 22;

			ToolStripMenuItem menuItem = null;
			List<ReportItem> selectedItems = GetParentSelectedItems();

			menuItem = new ToolStripMenuItem();
			menuItem.Name = "miListWizard";
			menuItem.Size = new Size(itemWidth, itemHeight);
			menuItem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ListWizard.Text");
			menuItem.Click += new EventHandler(mi_ListWizard);
			menu.Items.Add(menuItem);

			menuItem = new ToolStripMenuItem();
			menuItem.Name = "miProperties";
			menuItem.Size = new Size(itemWidth, itemHeight);
			menuItem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
			menuItem.Click += new EventHandler(mi_Properties);
            menuItem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
			menu.Items.Add(menuItem);

			menuItem = new ToolStripMenuItem();
			menuItem.Name = "miStyle";
			menuItem.Size = new Size(itemWidth, itemHeight);
			menuItem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Style");
			menuItem.Enabled = selectedItems.Count > 0;
			menuItem.Click += new EventHandler(mi_Style);
            menuItem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
			menu.Items.Add(menuItem);

			menuItem = new ToolStripMenuItem();
			menuItem.Name = "miStyleCopy";
			menuItem.Size = new Size(itemWidth, itemHeight);
			menuItem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.StyleCopy");
			menuItem.Click += new EventHandler(mi_StyleCopy);
			menuItem.Enabled = selectedItems.Count == 1;
			menuItem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.CopyStyle.ico").ToBitmap();
			menu.Items.Add(menuItem);

			menuItem = new ToolStripMenuItem();
			menuItem.Name = "miFillStylePaste";
			menuItem.Size = new Size(itemWidth, itemHeight);
			menuItem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FillStylePaste");
			menuItem.Click += new EventHandler(mi_TextStylePaste);
			menuItem.Enabled = selectedItems.Count > 0;
			menuItem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
			menu.Items.Add(menuItem);

			menuItem = new ToolStripMenuItem();
			menuItem.Name = "miBorderStylePaste";
			menuItem.Size = new Size(itemWidth, itemHeight);
			menuItem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BorderStylePaste");
			menuItem.Click += new EventHandler(mi_BorderStylePaste);
			menuItem.Enabled = selectedItems.Count > 0;
			menuItem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
			menu.Items.Add(menuItem);

			// Passes the clicked element from the shared drag-drop state to the base, not the
			// clickedElement argument, and passes null when that state is unset.
			return base.GetContextMenuStrip(menu, BaseElement.DragDropProperties != null ? BaseElement.DragDropProperties.ClickedElement : null);
		}
		#endregion

		#region IBitmapPainter
		/// <summary>
		/// Draws a silver outline first, then the style background and border over it, so a styled
		/// border covers the outline. The base paint runs last.
		/// </summary>
		public override void OnPaint(GraphicContext context)
		{
			context.Graphics.DrawRectangle(Pens.Silver, Bounds);
			
			PaintStyleBackground(context, Bounds);

			PaintStyleBorder(context, Bounds);

			base.OnPaint(context);
		}
		#endregion

		#endregion

		#region public methods
		#region ToComboString
		/// <summary>
		/// Builds "TypeName: Name", so an element named List1 gives "List: List1".
		/// </summary>
		public override string ToComboString()
		{
			StringBuilder s = new StringBuilder();
			s.Append(TypeName);
			s.Append(": ");
			s.Append(Name);
			return s.ToString();
		}
		#endregion

		#region ToString
		public override string ToString()
		{
			return TypeName;
		}
		#endregion
		#endregion

		#region protected methods
		/// <summary>
		/// Does nothing without a context. The wizard opens only when the context is a
		/// ReportTemplateElementContext, the list holds no report items, and the document has no
		/// wizard data stored under this name. Renaming a filled list therefore never reopens it.
		/// </summary>
		protected override void AfterSetName()
		{
			if (Context == null) return;

			ReportTemplateElementContext context = Context as ReportTemplateElementContext;
			if ((this.item.ReportItems.Count == 0)
				&& context != null 
				&& !context.Layout.Document.ListWizardDataExists(Name))
			{
				// Direkten neuen Listenassistenten anzeigen

				ListWizard listWizard = new ListWizard(context.Layout, this);
				// The dialog is pinned to the top and its right edge to the screen width: on a
				// 1920-pixel screen a 600-pixel wizard gets Left 1320. ShowDialog blocks until it
				// closes.
				System.Drawing.Rectangle r = Screen.GetBounds(listWizard);

				listWizard.Top = 0;
				listWizard.Left = r.Width - listWizard.Width;
				listWizard.ShowDialog();
			}
		}
		/// <summary>
		/// Accepts the ten listed element kinds, including another ListElement, so lists can nest.
		/// Any other element is refused.
		/// </summary>
		protected override bool CanDropObject(BaseElement be)
		{
			if (be is ImageElement ||
				be is LineElement ||
				be is RectangleElement ||
				be is TextBoxElement ||
				be is ChartElement ||
				be is Chart2008Element ||
				be is TableElement ||
				be is ListElement ||
				be is MatrixElement ||
				be is TablixElement)
				return true;
			return false;
		}
		/// <summary>
		/// Gives the list's grouping a document-wide unique name built from the element name. Lists
		/// without a grouping are left alone.
		/// </summary>
		protected override void UpdateGroupsNames()
		{
			List list = item as List;
			if (list != null &&
				list.Grouping != null)
				list.Grouping.Name = this.ReportLayout.Document.CreateUniqueGroupName(this.Name, list.Grouping);
		}
		/// <summary>
		/// Updates visibility toggle names for the direct children and for children one level
		/// inside a Rectangle. Items nested deeper are not visited.
		/// </summary>
		protected override void UpdateVisibilityToggleItemNames(MultiValuesDictionary dict)
		{
			foreach (ReportItem ri in item.ReportItems)
			{
				if (ri.Visibility != null)
					this.UpdateVisibilityToggleItemname(dict, ri.Visibility);

				if (ri is CyraVex.Document.Template.RDLReport.Rectangle)
					foreach (ReportItem ri2 in (ri as CyraVex.Document.Template.RDLReport.Rectangle).ReportItems)
						if (ri2.Visibility != null)
							this.UpdateVisibilityToggleItemname(dict, ri2.Visibility);
			}
		}
		#endregion


		#region private methods
		#region Eventhandlers
		/// <summary>
		/// Runs only after the user confirms the warning with OK, which reuses the table wizard's
		/// warning text. The wizard is then placed the same way as in AfterSetName.
		/// </summary>
		private void mi_ListWizard(object sender, EventArgs e)
		{
			if (MessageBox.Show(
				Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableWizard.ExecutionOfWizardWarning"),
				Text.Get("Warning"),
				MessageBoxButtons.OKCancel,
				MessageBoxIcon.Warning) == DialogResult.OK)
			{
				ListWizard listWizard = new ListWizard(this.ReportLayout, this);
				System.Drawing.Rectangle r = Screen.GetBounds(listWizard);

				listWizard.Top = 0;
				listWizard.Left = r.Width - listWizard.Width;
				listWizard.ShowDialog();
			}
		}

		private void mi_Properties(object sender, EventArgs e)
		{
			EditProperties();
		}

		/// <summary>
		/// Marks the layout stream changed only when the dialog returns OK. The property grid is
		/// refreshed either way, so values shown after a cancel match the element.
		/// </summary>
		public void EditProperties()
		{
			ListProperties pd = new ListProperties(this, ReportLayout);
			if (pd.ShowDialog() == DialogResult.OK)
			{
				ReportLayout.SetStreamChanged();
			}

			UpdatePropertyGrid();
		}
		#endregion

		/// <summary>
		/// Creates a child element for a report item and turns off its parent move, parent resize
		/// awareness and parent menu. A null result from CreateElement is returned unchanged.
		/// </summary>
		private BaseElement CreateElementFromReportItem(ReportItem item)
		{
			BaseElement be = CreateElement(item);
			if (be != null)
			{
				be.ParentMove = false;
				be.ParentResizeAware = false;
				be.ParentMenu = false;
			}
			return be;
		}
		#endregion

	}
}
