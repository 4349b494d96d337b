/*
 * Wraps a report Textbox as a designer element. Most properties read and write straight through to
 * the wrapped item, so edits land directly in the report model. Several string properties treat
 * the localized "<Expression...>" entry as a command: they open the EditExpression dialog instead
 * of storing that text, and convert between display texts and stored values through
 * ReportLayout.Document. Double-click, Return on a selected element and the Properties menu entry
 * all lead to EditProperties, which opens TextboxProperties on the same item. Painting draws the
 * style background, then the border, then the value text, with an expand marker for
 * visibility-toggle items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;

using CyraVex.Designer.Controls.Layout;
using CyraVex.Designer.RDLReport.TypeConverters;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Objects;
using CyraVex.Types;
using CyraVex.Types.Attribute;
using CyraVex.Document.Template;
using System.Text;
using System.Reflection;
using CyraVex.Resources;
using CyraVex.Forms;
using Rectangle = System.Drawing.Rectangle;

namespace CyraVex.Designer.RDLReport.Element
{
	public class TextBoxElement : StyleElement, IEditProperties
	{
		//-----------------------------------------------------------------------
		// Members
		//-----------------------------------------------------------------------

		private Textbox			item;
		/// <summary>
		/// No shown code assigns this, so OwnerElement returns null unless set elsewhere.
		/// </summary>
		private BaseElement		ownerElement;

		/// <summary>
		/// Used by ToString and ToComboString as the display type name.
		/// </summary>
		public static string TypeName = "Label";

		/// <summary>
		/// Pixel limits. The constructor falls back to the defaults when the item's converted width
		/// or height is below these minimums.
		/// </summary>
		public static int MinWidth = 10;
		public static int MinHeight = 10;
		public static int DefWidth = 100;
		public static int DefHeight = 20;

		//-----------------------------------------------------------------------
		// Init
		//-----------------------------------------------------------------------

		public TextBoxElement() : this(new Textbox())
		{	
			// The chained constructor has already run, so DefaultSize was computed from the fresh
			// Textbox before these style defaults are applied.
			BackgroundColor = new ReportColor(System.Drawing.Color.Transparent);
			Color = new ReportColor(System.Drawing.Color.Black);

			// The same padding string is applied to all four sides.
			String value = "2pt";

			Padding.Bottom = value;
			Padding.Left = value;
			Padding.Top = value;
			Padding.Right = value;

			Font.FontSize = "10pt";
		}

		public TextBoxElement(Textbox item) : this(item, null)
		{
		}

		public TextBoxElement(Textbox item, BaseElement parent) : base(item, parent)
		{
			this.item = item;
			// Each dimension is converted to pixels and replaced by its default when too small.
			// For example, a width that converts to 5 pixels is below MinWidth 10, so the width
			// becomes DefWidth 100, while 40 pixels is kept.
			DefaultSize = new Size((ReportLayout.UnitToPixel(item.Width) < MinWidth ? DefWidth : ReportLayout.UnitToPixel(item.Width)), (ReportLayout.UnitToPixel(item.Height) < MinHeight ? DefHeight : ReportLayout.UnitToPixel(item.Height)));
			MinimumSize = new Size(MinWidth, MinHeight);
		}

		//-----------------------------------------------------------------------
		// Properties
		//-----------------------------------------------------------------------

		[SimpleLocalize("CyraVex.Designer.RDLReport.Common.Properties", "CyraVex.Designer.RDLReport.TextboxProperties", "CyraVex.Designer.RDLReport.Common.Properties")]
		[MergableProperty(false)]
		public PropertiesElement	DesignProperties { get; set; }

		[TypeConverter(typeof(BaseElementFieldValuesConverter))]
		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.Data.Value", "CyraVex.Designer.RDLReport.Property.Data.Value.Description", "Property.Category.Data")]
		[Browsable(true)]
		public string Value
		{
			get	{ return item.Value; }
			set	
			{
				// The localized "<Expression...>" entry is a command, not a value: choosing it
				// opens the editor, and the entry text itself is never stored.
				if (value == Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>"))
				{
					EditExpression frm = new EditExpression();
					frm.ElementParent = Parent;
					frm.Report = Report;
					frm.ConstList = null;
					frm.DataSetText = ReportLayout.Document.ConvertDataSetName2Text(DataSetName);
					// Stored values are turned into display texts for the editor; an empty value
					// starts the editor with "= ".
					frm.InitialValue = ReportLayout.Document.ConvertValues2Texts(frm.DataSetText, string.IsNullOrEmpty(item.Value) ? "= " : item.Value);
					frm.TextBoxValues = ReportLayout.Document.GetTextBoxValues(frm.DataSetText, Parent);
					// On Cancel, item.Value is left unchanged.
					if (frm.ShowDialog() == DialogResult.OK)
					{
						// A bare "=" means no expression, so the value is cleared rather than
						// stored as "=".
						if (frm.Value.Trim() == "=")
							item.Value = "";
						else
							item.Value = ReportLayout.Document.ConvertTexts2Values(frm.DataSetText, frm.Value);
					}
				}
				else
					item.Value = value;
			}
		}

		[TypeConverter(typeof(BaseElementFieldValuesConverter))]
		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.Other.BookmarkLink", "CyraVex.Designer.RDLReport.Property.Other.BookmarkLink.Description", "Property.Category.Other")]
		[Browsable(false)]
		public string BookmarkLink
		{
			// With no Action, the link reads as empty.
			get { return (item.Action == null) ? "" : item.Action.BookmarkLink; }
			set
			{
				// An empty link removes the whole Action from the item.
				if (string.IsNullOrEmpty(value))
					item.Action = null;
				else
				{
					string action = value;
					if (action == Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>"))
					{
						// Start the editor from the current link, or from "" if there is no Action
						// yet.
						if (item.Action == null)
							action = "";
						else
							action = item.Action.BookmarkLink;
						EditExpression frm = new EditExpression();
						frm.InitialValue = string.IsNullOrEmpty(action) ? "= " : action;
						frm.Report = Report;
						frm.ConstList = null;
						frm.DataSetText = ReportLayout.Document.ConvertDataSetName2Text(DataSetName);
						// If the dialog is cancelled, action keeps the current link and is written
						// back unchanged. Unlike Value, the result is stored without
						// ConvertTexts2Values.
						if (frm.ShowDialog() == DialogResult.OK)
						{
							if (frm.Value.Trim() == "=")
								action = "";
							else
								action = frm.Value;
						}
					}

					// Reaching this point with a non-empty input always leaves an Action in place,
					// even when the edited link became "".
					if (item.Action == null)
						item.Action = new CyraVex.Document.Template.RDLReport.Action("", action);
					else
						item.Action.BookmarkLink = action;
				}
			}
		}

		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.Layout.CanGrow", "CyraVex.Designer.RDLReport.Property.Layout.CanGrow.Description", "Property.Category.Layout")]
		[Browsable(false)]
		public bool CanGrow
		{
			get { return item.CanGrow; }
			set { item.CanGrow = value; }
		}

		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.Layout.CanShrink", "CyraVex.Designer.RDLReport.Property.Layout.CanShrink.Description", "Property.Category.Layout")]
		[Browsable(false)]
		public bool CanShrink
		{
			get { return item.CanShrink; }
			set { item.CanShrink = value; }
		}

		[Browsable(false)]
		public DataElementStyleEnum DataElementStyle
		{
			get { return item.DataElementStyle; }
			set { item.DataElementStyle = value; }
		}

		[TypeConverter(typeof(BaseElementDataSetNameValuesConverter))]
		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.Layout.HideDuplicates", "CyraVex.Designer.RDLReport.Property.Layout.HideDuplicates.Description", "Property.Category.Layout")]
		[Browsable(false)]
		public string HideDuplicates
		{
			get { return item.HideDuplicates; }
			set { item.HideDuplicates = value; }
		}

		[TypeConverter(typeof(InitialToggleStateConverter))]
		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.InitialToggleState", "CyraVex.Designer.RDLReport.Property.Display.InitialToggleState.Description", "Property.Category.Display")]
		[Browsable(false)]
		public string InitialToggleState
		{
			get 
			{ 
				// No ToggleImage reads as "". In Expression state the stored expression is shown
				// as display texts; in any other state the enum name is shown.
				if (item.ToggleImage != null ) 
					if (item.ToggleImage.State ==ToogleImageState.Expression)
						return ReportLayout.Document.ConvertValues2Texts(ReportLayout.Document.ConvertDataSetName2Text(DataSetName),item.ToggleImage.Expression );
					else
						return item.ToggleImage.State.ToString(); 
				else
					return ""; 
			}
			set 
			{
                // Any assignment, including an empty one, creates a ToggleImage if the item has
                // none.
                if (item.ToggleImage == null)
                    item.ToggleImage = new ToggleImage();

				// Empty input or the name "None" gives state None; "Collapsed" gives Collapsed.
				// Any other text is either the editor command or is taken as an expression.
				if (string.IsNullOrEmpty(value) || value==ToogleImageState.None.ToString() ) 
					item.ToggleImage.State = ToogleImageState.None;
				else
					if (value==ToogleImageState.Collapsed.ToString() )
						item.ToggleImage.State = ToogleImageState.Collapsed;
					else
					{
						if (value==CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>" )) 
						{
							EditExpression frm = new EditExpression();
							frm.InitialValue =string.IsNullOrEmpty( item.ToggleImage.Expression) ? "= " : item.ToggleImage.Expression;
							frm.Report = Report;
							frm.ConstList = null;
							frm.DataSetText = ReportLayout.Document.ConvertDataSetName2Text(DataSetName);

							if (frm.ShowDialog() == DialogResult.OK)
							{
								// Clearing the expression to "=" also drops the state to None, so
								// the Expression state is never left with an empty expression.
								if (frm.Value.Trim() == "=")
									item.ToggleImage.Expression  = "";
								else
									item.ToggleImage.Expression  = ReportLayout.Document.ConvertTexts2Values(frm.DataSetText, frm.Value);
					
                                if (string.IsNullOrEmpty(item.ToggleImage.Expression))
                                    item.ToggleImage.State = ToogleImageState.None;
                                else	
	                                item.ToggleImage.State = ToogleImageState.Expression;
							}
						}
						else
						{	
							// Free text typed in the grid is treated as an expression in
							// display-text form and converted to stored values.
							item.ToggleImage.State = ToogleImageState.Expression;
							item.ToggleImage.Expression=ReportLayout.Document.ConvertTexts2Values(ReportLayout.Document.ConvertDataSetName2Text(DataSetName), value);
						}
					}
			}
		}

		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.International.NumeralVariant", "CyraVex.Designer.RDLReport.Property.International.NumeralVariant.Description", "Property.Category.International")]
		[Browsable(false)]
		public int NumeralVariant 
		{ 
			get { return item.Style.NumeralVariant; }
			set 
			{ 
				// Values are clamped to the range 1 to 7: 0 is stored as 1, 9 as 7, and 4 as 4.
				if (value < 1)
					item.Style.NumeralVariant = 1;
				else
				{
					if (value > 7)
						item.Style.NumeralVariant = 7;
					else
						item.Style.NumeralVariant = value;
				}
			} 
		}

		[Browsable(false)]
		public BaseElement OwnerElement
		{
			get { return ownerElement; }
		}

		[TypeConverter(typeof(RepeatWithTypeConverter))]
		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.Layout.RepeatWith", "CyraVex.Designer.RDLReport.Property.Layout.RepeatWith.Description", "Property.Category.Layout")]
		[Browsable(false)]
		public string RepeatWith
		{
			get { return item.RepeatWith; }
			set { item.RepeatWith = value; }
		}

		[TypeConverter(typeof(ToggleImageTypeConverter))]
		[Browsable(false)]
		public ToggleImage ToggleImage
		{
			get { return item.ToggleImage; }
			set { item.ToggleImage = value; }
		}

		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.Data.UserSort", "CyraVex.Designer.RDLReport.Property.Data.UserSort.Description", "Property.Category.Data")]
		[TypeConverter(typeof(UserSortTypeConverter))]
		[Browsable(false)]
		public UserSort UserSort
		{
			get	{ return item.UserSort; }
			set	{ item.UserSort = value; }
		}


		//-----------------------------------------------------------------------
		// Methods
		//-----------------------------------------------------------------------

		#region Context Menu

		public override ContextMenuStrip GetContextMenuStrip(ContextMenuStrip menu, BaseElement clickedElement)
		{
			// When an existing menu is extended, a separator keeps these entries apart from the
			// earlier ones.
			if (menu == null)
				menu = new ContextMenuStrip();
			else
				menu.Items.Add(new ToolStripSeparator());

			int itemWidth = 200;
			int itemHeight = 22;
			ToolStripMenuItem mi = null;
			// Enabling depends on the selection size. Properties and Style Copy need exactly one
			// selected item; Style and the two paste entries need at least one.
			List<ReportItem> selectedITems = GetParentSelectedItems();

			mi = new ToolStripMenuItem();
			mi.Name = "miProperties";
			mi.Size = new Size(itemWidth, itemHeight);
			mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
			mi.Click += new EventHandler(mi_Properties);
			mi.Enabled = selectedITems.Count == 1;
			mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
			menu.Items.Add(mi);

			mi = new ToolStripMenuItem();
			mi.Name = "miStyle";
			mi.Size = new Size(itemWidth, itemHeight);
			mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Style");
			mi.Enabled = selectedITems.Count > 0;
			mi.Click += new EventHandler(mi_Style);
            mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
			menu.Items.Add(mi);

			mi = new ToolStripMenuItem();
			mi.Name = "miStyleCopy";
			mi.Size = new Size(itemWidth, itemHeight);
			mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.StyleCopy");
			mi.Click += new EventHandler(mi_StyleCopy);
			mi.Enabled = selectedITems.Count == 1;
            mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.CopyStyle.ico").ToBitmap();
			menu.Items.Add(mi);

			mi = new ToolStripMenuItem();
			mi.Name = "miFillStylePaste";
			mi.Size = new Size(itemWidth, itemHeight);
			mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FillStylePaste");
            // This fill-paste entry is wired to mi_TextStylePaste.
            mi.Click += new EventHandler(mi_TextStylePaste);
			mi.Enabled = selectedITems.Count > 0;
			mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
			menu.Items.Add(mi);

			mi = new ToolStripMenuItem();
			mi.Name = "miBorderStylePaste";
			mi.Size = new Size(itemWidth, itemHeight);
			mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BorderStylePaste");
			mi.Click += new EventHandler(mi_BorderStylePaste);
			mi.Enabled = selectedITems.Count > 0;
			mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
			menu.Items.Add(mi);

			// Base entries are appended after this element's entries. The clicked element passed
			// to the base comes from DragDropProperties (null if none), not from the
			// clickedElement argument.
			menu = base.GetContextMenuStrip(menu, DragDropProperties==null? null: DragDropProperties.ClickedElement);
			return menu;
		}

		#endregion

		#region Event handlers

		public override void OnKeyUp(KeyEventArgs e)
		{
			// Return on a selected element opens the properties dialog. Marking the event handled
			// keeps the base class from processing it.
			if (Selected && e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				mi_Properties(null, null);
			}

			if (!e.Handled)
				base.OnKeyUp(e);
		}

		public override void OnMouseDown(object sender, MouseArgs e)
		{
			// A double-click opens the properties dialog instead of running the base mouse-down
			// handling.
			if (e.Clicks == 2)
			{
				e.Handled = true;
				mi_Properties(null, null);
			}

			if (!e.Handled)
				base.OnMouseDown(sender, e);
		}

		#endregion

		#region Rendering

		private string GetText()
		{
			// Without a layout document, the raw stored value is painted as it is.
			if (ReportLayout != null && ReportLayout.Document != null)
			{
				string dataSetText = ReportLayout.Document.ConvertDataSetName2Text(DataSetName);
				// Converts the stored value to its display text for the element's data set.
				return ReportLayout.Document.ConvertSimpleValues2Texts(dataSetText, Value);
			}
			return Value;
		}

		public override void OnPaint(GraphicContext context)
		{
			Graphics g = context.Graphics;
			if (g != null)
			{
				// Background first, then border, so the border and text are drawn on top.
				PaintStyleBackground(context, Bounds);
				PaintStyleBorder(context, Bounds);
				if (item.IsVisibilityToggleItem)
				{
					Rectangle rect = Bounds;					
					// Draws an 8x8 box with a plus sign centred at (Left+8, Top+11). The box spans
					// Left+4 to Left+12, so the text is offset by 20 pixels to clear it.
					g.FillRectangle(Brushes.White, rect.Left + 4, rect.Top + 7, 8, 8);
					g.DrawRectangle(Pens.Black, rect.Left + 4, rect.Top + 7, 8, 8);

					g.DrawLine(Pens.Black, (rect.Left + 6), (rect.Top + 11), (rect.Left + 10), (rect.Top + 11));
					g.DrawLine(Pens.Black, (rect.Left + 8), (rect.Top + 9), (rect.Left + 8), (rect.Top + 13));
					PaintStyleText(context, GetText(), 20);
				}
				else
					PaintStyleText(context, GetText(), 0);
			}
			// The base paint runs even when there is no Graphics object.
			base.OnPaint(context);
		}

		public override string ToComboString()
		{
			// Builds, for example, "Label: Textbox1" for an element named Textbox1.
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

		#region Context Menu Events

		private void mi_Properties(object sender, EventArgs e)
		{
			EditProperties();
		}

		#endregion

		public void EditProperties()
		{
			// Works on the wrapped Textbox itself, so edits made in the dialog change the report
			// model directly.
			Textbox item = this.item;
			if (item != null)
			{
				TextboxProperties frm = new TextboxProperties(item, ReportLayout, DataSetName, Parent);
				// Only OK marks the layout stream as changed. The property grid is refreshed after
				// either result.
				if (frm.ShowDialog() == DialogResult.OK)
					ReportLayout.SetStreamChanged();
				UpdatePropertyGrid();
			}
		}
	}
}
