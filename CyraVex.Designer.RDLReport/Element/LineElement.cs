using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DalnoVo.Controls.Wizard;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Designer.RDLReport.TypeConverters;
using CyraVex.Designer.RDLReport.TypeEditors;
using CyraVex.Designer.Shared;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Log;
using CyraVex.Resources;
using CyraVex.Types.Attribute;
using Line=CyraVex.Document.Template.RDLReport.Line;
using Rectangle = System.Drawing.Rectangle;

namespace CyraVex.Designer.RDLReport.Element
{
    /// <summary>
    /// Designer element for a report line. It maps the pixel geometry the designer works with onto
    /// the Line item's Left, Top, Width and Height. A line that rises from bottom-left to top-right
    /// is stored with a negative Height, and every geometry member branches on directionRight to
    /// handle that case.
    /// </summary>
    public class LineElement : BaseElement, IEditProperties
    {
        /// <summary>
        /// The report Line being edited. Its Style border settings supply the line's color, style
        /// and width, and its position and extent are written back here.
        /// </summary>
        private Line item;
        /// <summary>
        /// True when the line runs from bottom-left to top-right. In that case item.Top holds the
        /// lower end and item.Height is negative, so the visual top is item.Top + item.Height.
        /// </summary>
        private bool directionRight;

        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Common.Properties",
            @"CyraVex.Designer.RDLReport.LineProperties",
            @"CyraVex.Designer.RDLReport.Common.Properties")]
        [MergableProperty(false)]
        public PropertiesElement DesignProperties { get; set; }
        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Display.DirectionRight",
            @"CyraVex.Designer.RDLReport.Property.Display.DirectionRight.Description",
            "Property.Category.Display")]
        [Browsable(false)]
        public bool DirectionRight
        {
            get
            {
                return this.directionRight;
            }
            set
            {
                // The pixel location and size are read before the flag flips because GetLocation
                // and GetSize interpret the stored values according to directionRight.
                if (this.directionRight != value)
                {
                    Point ptL = this.GetLocation();
                    Size sz = this.GetSize();
                    this.directionRight = value;
                    // SetSize runs before SetLocation because, in rising mode, SetLocation uses
                    // item.Height to find item.Top, so Height must already carry its new sign.
                    // This keeps the same bounding box and mirrors the line inside it.
                    this.SetSize(sz);
                    this.SetLocation(ptL);
                }
            }
        }
        
        /// <summary>
        /// The line's color, style and width are stored as the Default values of the item's border
        /// style.
        /// </summary>
        [Editor(typeof(ReportColorTypeEditor), typeof(UITypeEditor))]
        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Display.LineColor",
                    "CyraVex.Designer.RDLReport.Property.Display.LineColor.Description",
                    "Property.Category.Display")]
        [Browsable(false)]
        public ReportColor LineColor
        {
            get
            {
                return this.item.Style.BorderColor.Default;
            }
            set
            {
                this.item.Style.BorderColor.Default = value;
            }
        }
        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Display.LineStyle",
                    "CyraVex.Designer.RDLReport.Property.Display.LineStyle.Description",
                    "Property.Category.Display")]
        [Browsable(false)]
        public BorderStyleEnum LineStyle
        {
            get
            {
                return this.item.Style.BorderStyle.Default;
            }
            set
            {
                this.item.Style.BorderStyle.Default = value;
            }
        }
        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Display.LineWidth",
                    "CyraVex.Designer.RDLReport.Property.Display.LineWidth.Description",
                    "Property.Category.Display")]
        [Browsable(false)]
        public Unit LineWidth
        {
            get
            {
                return this.item.Style.BorderWidth.Default;
            }
            set
            {
                this.item.Style.BorderWidth.Default = value;
            }
        }
       
        [TypeConverter(typeof(RepeatWithTypeConverter))]
        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Layout.RepeatWith",
                    "CyraVex.Designer.RDLReport.Property.Layout.RepeatWith.Description",
                    "Property.Category.Layout")]
        [Browsable(false)]
        public string RepeatWith
        {
            get
            {
                return this.item.RepeatWith;
            }
            set
            {
                this.item.RepeatWith = value;
            }
        }
       
        #region BaseElement Members

        /// <summary>
        /// Reports a positive height in both modes by negating the stored value when the line
        /// rises. For example, a stored -2cm is reported as 2cm.
        /// </summary>
        public override Unit Height
        {
            get
            {
                if (!this.directionRight)
                {
                    return this.item.Height;
                }
                return new Unit(-this.item.Height.Value, this.item.Height.Type);
            }
            set
            {
                // A negative request collapses the line to zero height. For a rising line,
                // item.Top first moves up to the visual top.
                if (value.Value < 0)
                {
                    if (this.directionRight)
                    {
                        this.item.Top = this.item.Top + this.item.Height;
                    }
                    this.item.Height = new Unit(0, value.Type);
                }
                else
                {
                    if (this.directionRight)
                    {
                        // This keeps the visual top fixed. For example, with item.Top=5cm,
                        // item.Height=-2cm and value=4cm, item.Top becomes 7cm and item.Height
                        // becomes -4cm, and the top stays at 7-4=3cm.
                        this.item.Top = this.item.Top + this.item.Height + value;
                        this.item.Height = new Unit(-value.Value, value.Type);
                    }
                    else
                    {
                        this.item.Height = value;
                    }
                }
            }
        }

        /// <summary>
        /// For a rising line, returns the visual top item.Top + item.Height rather than the stored
        /// lower end.
        /// </summary>
        public override Unit Top
        {
            get
            {
                if (!this.directionRight)
                {
                    return this.item.Top;
                }
                return this.item.Top + this.item.Height;
            }
            set
            {
                // This inverts the getter. For example, with value=3cm and item.Height=-2cm, the
                // stored Top becomes 5cm, which is the lower end.
                this.item.Top = this.directionRight ? value - this.item.Height : value;
            }
        }

        public override Size MinimumSize
        {
            get
            {
                return this.minSize;
            }
            set
            {
                this.minSize = value;
            }
        }

        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public LineElement()
            : this(new Line())
        {
        }

        /// <summary>
        /// The smallest size the element reports through MinimumSize, one pixel in each direction.
        /// </summary>
        private Size minSize = new Size(1, 1);
        public LineElement(Line item)
            : base(item, null)
        {
            this.item = item;
            // The drawing direction is taken only from the sign of the stored height when the
            // element is built.
            this.directionRight = item.Height < new Unit(0);

            this.LoadTextResources();
        }

        #region BaseElement Members

        /// <summary>
        /// Draws one diagonal of the element's bounds. A falling line runs from top-left to
        /// bottom-right and a rising one from bottom-left to top-right. Subtracting 1 keeps both
        /// endpoints on the last pixel row and column inside the rectangle.
        /// </summary>
        public override void OnPaint(CyraVex.Designer.Controls.Layout.GraphicContext context)
        {
            Graphics g = context.Graphics;
            if (g == null)
            {
                return;
            }

            Rectangle rect = this.Bounds;

            int fromX = rect.Left;
            int fromY = this.directionRight ? rect.Top + rect.Height - 1 : rect.Top;
            int toX = rect.Left + rect.Width - 1;
            int toY = this.directionRight ? rect.Top : rect.Top + rect.Height - 1;

            // An empty width falls back to 1 pixel, an empty color to black, and the None style to
            // Solid, so the line stays visible while it is being designed.
            int width = 1;
            if (!this.LineWidth.IsEmpty)
            {
                width = ReportLayout.UnitToPixel(this.LineWidth);
            }
            
            Color lineColor = Color.Black;
            if (!this.LineColor.IsEmpty)
            {
                lineColor = this.LineColor.Color;
            }
            
            BorderStyleEnum borderStyle = BorderStyleEnum.Solid;
            if (this.LineStyle != BorderStyleEnum.None)
            {
                borderStyle = this.LineStyle;
            }
            
            // The pen is disposed after the single DrawLine call.
            Pen pen = this.GetPen(lineColor, width, borderStyle);

            g.DrawLine(pen, new Point(fromX, fromY), new Point(toX, toY));
            pen.Dispose();
        }

        /// <summary>
        /// Produces "Line: " followed by the element's name, for example "Line: line1".
        /// </summary>
        public override string ToComboString()
        {
            StringBuilder combo = new StringBuilder();
            combo.Append(TypeName);
            combo.Append(": ");
            combo.Append(this.Name);
            return combo.ToString();
        }
        
        public override string ToString()
        {
            return TypeName;
        }

        /// <summary>
        /// For a rising line the pixel Y is item.Top plus a negative pixel height. That gives the
        /// upper edge, so the location is always the top-left of the bounding box.
        /// </summary>
        protected override Point GetLocation()
        {
            if (!this.directionRight)
            {
                return new Point(ReportLayout.UnitToPixel(this.item.Left), ReportLayout.UnitToPixel(this.item.Top));
            }
            return new Point(ReportLayout.UnitToPixel(this.item.Left), ReportLayout.UnitToPixel(this.item.Top) + ReportLayout.UnitToPixel(this.item.Height));
        }

        /// <summary>
        /// Adds one pixel to each dimension so that a horizontal or vertical line still has a
        /// one-pixel extent. For example, a width of 100px and a stored height of -40px give
        /// Size(101, 41).
        /// </summary>
        protected override Size GetSize()
        {
            if (!this.directionRight)
            {
                return new Size(ReportLayout.UnitToPixel(this.item.Width) + 1, ReportLayout.UnitToPixel(this.item.Height) + 1);
            }
            return new Size(ReportLayout.UnitToPixel(this.item.Width) + 1, (-ReportLayout.UnitToPixel(this.item.Height)) + 1);
        }

        /// <summary>
        /// Opens a style dialog over the Style of every selected item in the parent, limited to
        /// border settings and default values. On OK it marks the layout changed, refreshes the
        /// buttons and repaints. The property grid is refreshed even when the dialog is cancelled.
        /// </summary>
        protected override void mi_Style(object sender, EventArgs e)
        {
            List<ReportItem> ri = this.GetParentSelectedItems();
            List<Style> styles = new List<Style>();
            foreach ( var i in ri )
            { 
                styles.Add(i.Style);
            }
            StyleProperties prop = new StyleProperties(styles, StylePropertiesTabsEn.Border | StylePropertiesTabsEn.OnlyDefault, this.ReportLayout, this.DataSetName);
            if (prop.ShowDialog() == DialogResult.OK)
            {
                this.ReportLayout.SetStreamChanged();
                this.ReportLayout.UpdateButtonsFromElements();
                Control ctrl = ReportLayout;
                ctrl.Invalidate();
            }
            this.UpdatePropertyGrid();
        }

        /// <summary>
        /// Clamps the requested top-left corner into the parent. The right and bottom edges are
        /// checked before the zero checks, so an element larger than its parent ends up at 0.
        /// </summary>
        protected override void SetLocation(Point value)
        {
            if (this.Parent != null)
            {
                if ((value.X + this.Size.Width) > this.Parent.Size.Width)
                {
                    value.X = this.Parent.Size.Width - this.Size.Width;
                }
                if ((value.Y + this.Size.Height) > this.Parent.Size.Height)
                {
                    value.Y = this.Parent.Size.Height - this.Size.Height;
                }
                if (value.X < 0)
                {
                    value.X = 0;
                }
                if (value.Y < 0)
                {
                    value.Y = 0;
                }
            }
            if (!this.directionRight)
            {
                this.item.Left = ReportLayout.UnitFromPixel(value.X, this.item.Left.Type);
                this.item.Top = ReportLayout.UnitFromPixel(value.Y, this.item.Top.Type);
            }
            else
            {
                this.item.Left = ReportLayout.UnitFromPixel(value.X, this.item.Left.Type);
                // Converts the visual top back to the stored lower end. For example, Y=30px with a
                // height of -40px stores Top at 70px.
                this.item.Top = ReportLayout.UnitFromPixel(value.Y - ReportLayout.UnitToPixel(this.item.Height), this.item.Top.Type);
            }
        }

        /// <summary>
        /// Inverts GetSize by removing the extra pixel. For a rising line the height is stored
        /// negated, so Size(101, 41) becomes a Width of 100px and a Height of -40px.
        /// </summary>
        protected override void SetSize(Size value)
        {
            if (!this.directionRight)
            {
                this.item.Width = ReportLayout.UnitFromPixel(value.Width - 1, this.item.Width.Type);
                this.item.Height = ReportLayout.UnitFromPixel(value.Height - 1, this.item.Height.Type);
            }
            else
            {
                this.item.Width = ReportLayout.UnitFromPixel(value.Width - 1, this.item.Width.Type);
                this.item.Height = ReportLayout.UnitFromPixel(-(value.Height - 1), this.item.Height.Type);
            }
        }

        #endregion


        #region IPropertyContextMenuStrip Members

        /// <summary>
        /// Appends the Properties, Style, Style Copy and Border Style Paste items to the given
        /// menu, or to a new one if none is given, and then lets the base class add its own items.
        /// </summary>
        public override ContextMenuStrip GetContextMenuStrip(ContextMenuStrip menu, BaseElement clickedElement)
        {
            if (menu == null)
            {
                menu = new ContextMenuStrip();
            }
            else
            {
                // When an existing menu is passed in, a separator divides its items from this
                // element's items.
                menu.Items.Add(new ToolStripSeparator());
            }
            
            int width = 200;
            int height = 22;
            ToolStripMenuItem mi = null;
            List<ReportItem> ri = this.GetParentSelectedItems();
            
            #region mi add

            //Properties
            mi = new ToolStripMenuItem();
            mi.Name = "miProperties";
            mi.Size = new Size(width, height);
            mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
            mi.Click += new EventHandler(this.mi_Properties);
            mi.Enabled = true;
            mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
            menu.Items.Add(mi);
            // Style
            mi = new ToolStripMenuItem();
            mi.Name = "miStyle";
            mi.Size = new Size(width, height);
            mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Style");
            // Style is enabled when at least one item is selected.
            mi.Enabled = ri.Count > 0;
            mi.Click += new EventHandler(this.mi_Style);
            mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
            menu.Items.Add(mi);
            // Style.Copy
            mi = new ToolStripMenuItem();
            mi.Name = "miStyleCopy";
            mi.Size = new Size(width, height);
            mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.StyleCopy");
            mi.Click += new EventHandler(this.mi_StyleCopy);
            // Copying a style needs exactly one selected item as the source.
            mi.Enabled = ri.Count == 1;
            mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.CopyStyle.ico").ToBitmap();
            menu.Items.Add(mi);
            // BordeStyle.Paste
            mi = new ToolStripMenuItem();
            mi.Name = "miBorderStylePaste";
            mi.Size = new Size(width, height);
            mi.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BorderStylePaste");
            mi.Click += new EventHandler(this.mi_BorderStylePaste);
            // Pasting a border style is enabled when at least one item is selected.
            mi.Enabled = ri.Count > 0;
            mi.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
            menu.Items.Add(mi);
            
            #endregion


            // The base class receives the ClickedElement from DragDropProperties, or null when
            // those properties are unset, rather than the clickedElement parameter.
            return base.GetContextMenuStrip(menu, BaseElement.DragDropProperties != null ? BaseElement.DragDropProperties.ClickedElement : null);
        }
        
        private void LoadTextResources()
        {
        }

        #endregion

        #region  mi_ Methods

        #region Context Menu Events

        private void mi_Properties(object sender, EventArgs e)
        {
            this.EditProperties();
        }

        #endregion

        #endregion



        #region IEditProperties Members

        /// <summary>
        /// Opens the line properties dialog for this element. On OK it marks the layout stream
        /// changed, and the property grid is refreshed whatever the result.
        /// </summary>
        public void EditProperties()
        {
            LineProperties prop = new LineProperties(this, this.ReportLayout);
            if (prop.ShowDialog() == DialogResult.OK)
            {
                this.ReportLayout.SetStreamChanged();
            }
            this.UpdatePropertyGrid();

        }

        #endregion

        /// <summary>
        /// The type label returned by ToString and used as the prefix in ToComboString.
        /// </summary>
        public static string TypeName = "Line";
    }
}
