/*
 * Draws one of five shapes (line, rectangle, ellipse, arrow or an arithmetic symbol) inside the
 * item's bounds, and saves it to and loads it from XML with optional link settings. The
 * constructor seeds every shape's settings through the Line, Rectangle, Ellipse, Arrow and
 * Equation helpers. ReadXml and WriteXml then walk the same element order: Tag, Style, Common,
 * Data, then one child per shape. Draw looks only at Type and hands the bounds to the matching
 * DrawX method. Settings for all five shapes are kept and saved whatever Type is, and the *_Method
 * callbacks mark a property browsable only when its shape or link type is active.
 */
using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using CyraVex.Types.Util;
using CyraVex.Types.Attribute;
using CyraVex.Rendering;
using CyraVex.Log;
using Enums = CyraVex.Document.Template.Dashboard.Enums;
using Object = CyraVex.Document.Template.Dashboard.Object;
using Factory = CyraVex.Document.Template.Dashboard.Factory;
using Data = CyraVex.Document.Template.Dashboard.Data;
using UI = CyraVex.Document.Template.Dashboard.UI;

namespace CyraVex.Document.Template.Dashboard.Item
{
    /// <summary>Shape item.</summary>
    public class ShapeItem : Base.DashboardItem
    {
        #region Properties

        #region Arrow

        /// <summary>
        /// Requested arrow direction. DrawArrow resolves ArrowDirection.Auto from the item's
        /// proportions: East when it is wider than tall, otherwise South.
        /// </summary>
        Enums.Item.ArrowDirection arrowDirection;
        /// <summary>Draw the arrow in the given direction.
        /// <para>Set as <see cref="Enums.Item.ArrowDirection.None"/> to draw the arrow depending on this item's width and height.</para></summary>
        [SimpleLocalize("Item.ShapeItem.ArrowDirection", "Item.ShapeItem.ArrowDirection.Description", "Property.Category.Style")]
        [SimpleOrder(260)]
        [SimpleMethod("ArrowDirection_Method")]
        public Enums.Item.ArrowDirection ArrowDirection { get { return arrowDirection; } set { arrowDirection = value; } }
        /// <summary>
        /// Named by SimpleMethod on ArrowDirection. It receives the property's SimpleAttributes and
        /// makes the property browsable only while Type is Arrow. Each sibling *_Method below
        /// follows the same pattern for its own shape.
        /// </summary>
        void ArrowDirection_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Arrow;
        }

        /// <summary>
        /// Fill source for the arrow polygon. DrawArrow asks it for a Brush built for the item
        /// rectangle, so a gradient spans the whole item rather than only the polygon.
        /// </summary>
        UI.ShapeColorInfo arrowColor;

        /// <summary>Color of the arrow.</summary>
        [SimpleLocalize("Item.ShapeItem.ArrowColor", "Item.ShapeItem.ArrowColor.Description", "Property.Category.Style")]
        [SimpleOrder(261)]
        [SimpleMethod("ArrowColor_Method")]
        public UI.ShapeColorInfo ArrowColor { get { return arrowColor; } set { arrowColor = value; } }
        void ArrowColor_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Arrow;
        }

        /// <summary>
        /// Outline style of the arrow. None skips the outline in DrawArrow. Solid, Dash, Dot,
        /// DashDot and DashDotDot map onto the GDI+ DashStyle of the same name.
        /// </summary>
        Enums.Item.ShapeBorderStyle arrowBorderStyle;
        /// <summary>Border style of the arrow.</summary>
        [SimpleLocalize("Item.ShapeItem.ArrowBorderStyle", "Item.ShapeItem.ArrowBorderStyle.Description", "Property.Category.Style")]
        [SimpleOrder(262)]
        [SimpleMethod("ArrowBorderStyle_Method")]
        public Enums.Item.ShapeBorderStyle ArrowBorderStyle { get { return arrowBorderStyle; } set { arrowBorderStyle = value; } }
        void ArrowBorderStyle_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Arrow;
        }

        /// <summary>
        /// Pen source for the arrow outline. The pen's width is then overwritten with
        /// ArrowBorderWidth.
        /// </summary>
        UI.ShapeColorInfo arrowBorderColor;
        /// <summary>Border color of the arrow.</summary>
        [SimpleLocalize("Item.ShapeItem.ArrowBorderColor", "Item.ShapeItem.ArrowBorderColor.Description", "Property.Category.Style")]
        [SimpleOrder(263)]
        [SimpleMethod("ArrowBorderColor_Method")]
        public UI.ShapeColorInfo ArrowBorderColor { get { return arrowBorderColor; } set { arrowBorderColor = value; } }
        void ArrowBorderColor_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Arrow;
        }

        /// <summary>
        /// Outline width in whole units. The pen is set to Inset alignment, so a wider border grows
        /// into the arrow instead of past the item bounds.
        /// </summary>
        int arrowBorderWidth;
        /// <summary>Border width of the arrow.</summary>
        [SimpleLocalize("Item.ShapeItem.ArrowBorderWidth", "Item.ShapeItem.ArrowBorderWidth.Description", "Property.Category.Style")]
        [SimpleOrder(264)]
        [SimpleMethod("ArrowBorderWidth_Method")]
        public int ArrowBorderWidth { get { return arrowBorderWidth; } set { arrowBorderWidth = value; } }
        void ArrowBorderWidth_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Arrow;
        }

        #endregion

        #region Ellipse

        /// <summary>
        /// Fill source for the ellipse. Like the other shape colours it is replaced during ReadXml
        /// only when its XML element has content.
        /// </summary>
        UI.ShapeColorInfo ellipseColor;
        /// <summary>Color of the ellipse.</summary>
        [SimpleLocalize("Item.ShapeItem.EllipseColor", "Item.ShapeItem.EllipseColor.Description", "Property.Category.Style")]
        [SimpleOrder(250)]
        [SimpleMethod("EllipseColor_Method")]
        public UI.ShapeColorInfo EllipseColor { get { return ellipseColor; } set { ellipseColor = value; } }
        void EllipseColor_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Ellipse;
        }

        /// <summary>
        /// None suppresses the ellipse outline. Other handled values choose the pen's dash pattern.
        /// </summary>
        Enums.Item.ShapeBorderStyle ellipseBorderStyle;
        /// <summary>Border style of the ellipse.</summary>
        [SimpleLocalize("Item.ShapeItem.EllipseBorderStyle", "Item.ShapeItem.EllipseBorderStyle.Description", "Property.Category.Style")]
        [SimpleOrder(251)]
        [SimpleMethod("EllipseBorderStyle_Method")]
        public Enums.Item.ShapeBorderStyle EllipseBorderStyle { get { return ellipseBorderStyle; } set { ellipseBorderStyle = value; } }
        void EllipseBorderStyle_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Ellipse;
        }

        /// <summary>
        /// Pen source for the ellipse outline, built for the same shrunken rectangle as the fill.
        /// </summary>
        UI.ShapeColorInfo ellipseBorderColor;
        /// <summary>Border color of the ellipse.</summary>
        [SimpleLocalize("Item.ShapeItem.EllipseBorderColor", "Item.ShapeItem.EllipseBorderColor.Description", "Property.Category.Style")]
        [SimpleOrder(252)]
        [SimpleMethod("EllipseBorderColor_Method")]
        public UI.ShapeColorInfo EllipseBorderColor { get { return ellipseBorderColor; } set { ellipseBorderColor = value; } }
        void EllipseBorderColor_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Ellipse;
        }

        /// <summary>
        /// Width of the ellipse outline. A missing attribute reads back as 1.
        /// </summary>
        int ellipseBorderWidth;
        /// <summary>Border width of the ellipse.</summary>
        [SimpleLocalize("Item.ShapeItem.EllipseBorderWidth", "Item.ShapeItem.EllipseBorderWidth.Description", "Property.Category.Style")]
        [SimpleOrder(253)]
        [SimpleMethod("EllipseBorderWidth_Method")]
        public int EllipseBorderWidth { get { return ellipseBorderWidth; } set { ellipseBorderWidth = value; } }
        void EllipseBorderWidth_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Ellipse;
        }

        #endregion

        #region Equation

        /// <summary>
        /// Chooses which symbol DrawEquation traces: Addition, Subtraction, Multiplication,
        /// Division, Equality or Inequality. Addition is the default set by Equation().
        /// </summary>
        Enums.Item.EquationShape equationShape;
        /// <summary>Shape of the equation.</summary>
        [SimpleLocalize("Item.ShapeItem.EquationShape", "Item.ShapeItem.EquationShape.Description", "Property.Category.Style")]
        [SimpleOrder(270)]
        [SimpleMethod("EquationShape_Method")]
        public Enums.Item.EquationShape EquationShape { get { return equationShape; } set { equationShape = value; } }
        void EquationShape_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Equation;
        }

        /// <summary>
        /// Fill source for the equation path. Its Brush is built for the 70% inner rectangle
        /// DrawEquation works in, not for the full item.
        /// </summary>
        UI.ShapeColorInfo equationColor;
        /// <summary>Color of the equation shape.</summary>
        [SimpleLocalize("Item.ShapeItem.EquationColor", "Item.ShapeItem.EquationColor.Description", "Property.Category.Style")]
        [SimpleOrder(271)]
        [SimpleMethod("EquationColor_Method")]
        public UI.ShapeColorInfo EquationColor { get { return equationColor; } set { equationColor = value; } }
        void EquationColor_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Equation;
        }

        /// <summary>
        /// None suppresses the outline of the equation path. Other handled values set the dash
        /// pattern.
        /// </summary>
        Enums.Item.ShapeBorderStyle equationBorderStyle;
        /// <summary>Border style of the equation shape.</summary>
        [SimpleLocalize("Item.ShapeItem.EquationBorderStyle", "Item.ShapeItem.EquationBorderStyle.Description", "Property.Category.Style")]
        [SimpleOrder(272)]
        [SimpleMethod("EquationBorderStyle_Method")]
        public Enums.Item.ShapeBorderStyle EquationBorderStyle { get { return equationBorderStyle; } set { equationBorderStyle = value; } }
        void EquationBorderStyle_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Equation;
        }

        /// <summary>
        /// Pen source for the outline of the equation path.
        /// </summary>
        UI.ShapeColorInfo equationBorderColor;
        /// <summary>Border color of the equation shape.</summary>
        [SimpleLocalize("Item.ShapeItem.EquationBorderColor", "Item.ShapeItem.EquationBorderColor.Description", "Property.Category.Style")]
        [SimpleOrder(273)]
        [SimpleMethod("EquationBorderColor_Method")]
        public UI.ShapeColorInfo EquationBorderColor { get { return equationBorderColor; } set { equationBorderColor = value; } }
        void EquationBorderColor_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Equation;
        }

        /// <summary>
        /// Width of the equation outline. It is stored as an int, unlike LineWidth, which is a
        /// float.
        /// </summary>
        int equationBorderWidth;
        /// <summary>Border width of the equation shape.</summary>
        [SimpleLocalize("Item.ShapeItem.EquationBorderWidth", "Item.ShapeItem.EquationBorderWidth.Description", "Property.Category.Style")]
        [SimpleOrder(274)]
        [SimpleMethod("EquationBorderWidth_Method")]
        public int EquationBorderWidth { get { return equationBorderWidth; } set { equationBorderWidth = value; } }
        void EquationBorderWidth_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Equation;
        }

        #endregion

        #region Rectangle

        /// <summary>
        /// Fill source for the rectangle shape.
        /// </summary>
        UI.ShapeColorInfo rectangleColor;
        /// <summary>Color of the rectangle.</summary>
        [SimpleLocalize("Item.ShapeItem.RectangleColor", "Item.ShapeItem.RectangleColor.Description", "Property.Category.Style")]
        [SimpleOrder(240)]
        [SimpleMethod("RectangleColor_Method")]
        public UI.ShapeColorInfo RectangleColor { get { return rectangleColor; } set { rectangleColor = value; } }
        void RectangleColor_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Rectangle;
        }

        /// <summary>
        /// None suppresses the rectangle outline. Other handled values set the dash pattern.
        /// </summary>
        Enums.Item.ShapeBorderStyle rectangleBorderStyle;
        /// <summary>Border style of the rectangle.</summary>
        [SimpleLocalize("Item.ShapeItem.RectangleBorderStyle", "Item.ShapeItem.RectangleBorderStyle.Description", "Property.Category.Style")]
        [SimpleOrder(241)]
        [SimpleMethod("RectangleBorderStyle_Method")]
        public Enums.Item.ShapeBorderStyle RectangleBorderStyle { get { return rectangleBorderStyle; } set { rectangleBorderStyle = value; } }
        void RectangleBorderStyle_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Rectangle;
        }

        /// <summary>
        /// Pen source for the rectangle outline.
        /// </summary>
        UI.ShapeColorInfo rectangleBorderColor;
        /// <summary>Border color of the rectangle.</summary>
        [SimpleLocalize("Item.ShapeItem.RectangleBorderColor", "Item.ShapeItem.RectangleBorderColor.Description", "Property.Category.Style")]
        [SimpleOrder(242)]
        [SimpleMethod("RectangleBorderColor_Method")]
        public UI.ShapeColorInfo RectangleBorderColor { get { return rectangleBorderColor; } set { rectangleBorderColor = value; } }
        void RectangleBorderColor_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Rectangle;
        }

        /// <summary>
        /// Width of the rectangle outline. A missing attribute reads back as 1.
        /// </summary>
        int rectangleBorderWidth;
        /// <summary>Border width of the rectangle.</summary>
        [SimpleLocalize("Item.ShapeItem.RectangleBorderWidth", "Item.ShapeItem.RectangleBorderWidth.Description", "Property.Category.Style")]
        [SimpleOrder(243)]
        [SimpleMethod("RectangleBorderWidth_Method")]
        public int RectangleBorderWidth { get { return rectangleBorderWidth; } set { rectangleBorderWidth = value; } }
        void RectangleBorderWidth_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Rectangle;
        }

        #endregion

        /// <summary>
        /// Element name that WriteXml opens for this item and ReadXml searches for. Each ReadX
        /// helper also passes it as a bound, so the search for a shape element stays inside this
        /// item's XML.
        /// </summary>
        public override string Tag { get { return "Shape"; } }

        /// <summary>
        /// Hides the base item's border settings. None of the DrawX methods in this class use them,
        /// because each shape has its own border properties. The values still pass through to the
        /// base class.
        /// </summary>
        [Browsable(false)]
        public override Enums.Web.BorderStyle BorderStyle { get { return base.BorderStyle; } set { base.BorderStyle = value; } }
        [Browsable(false)]
        public override Color BorderColor { get { return base.BorderColor; } set { base.BorderColor = value; } }
        [Browsable(false)]
        public override int BorderWidth { get { return base.BorderWidth; } set { base.BorderWidth = value; } }

        #region Link

        /// <summary>
        /// Kind of link attached to the item. Panel makes LinkPanel, LinkTime and LinkArgs
        /// browsable. Url makes LinkUrl and LinkTab browsable. Any value other than None makes
        /// LinkConfirm browsable.
        /// </summary>
        Enums.Item.LinkType linkType;
        /// <summary>Link type.</summary>
        [SimpleLocalize("Item.Link.Type", "Item.Link.Type.Description", "Property.Category.Link")]
        [SimpleOrder(130)]
        [MergableProperty(false)]
        public Enums.Item.LinkType LinkType { get { return linkType; } set { linkType = value; } }
        /// <summary>
        /// Destination panel. A null value makes LinkTime and LinkArgs read-only, since both
        /// describe the destination panel.
        /// </summary>
        Object.CyraVexPanel linkPanel;
        /// <summary>Destination panel of the link.</summary>
        [SimpleLocalize("Item.Link.Panel", "Item.Link.Panel.Description", "Property.Category.Link")]
        [SimpleOrder(131)]
        [SimpleMethod("LinkPanel_Method")]
        [MergableProperty(false)]
        public Object.CyraVexPanel LinkPanel { get { return linkPanel; } set { linkPanel = value; } }
        void LinkPanel_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = LinkType == Enums.Item.LinkType.Panel;
        }
        /// <summary>
        /// Destination address, written verbatim as the LinkUrl attribute in the Common element.
        /// </summary>
        string linkUrl;
        /// <summary>Destination url of the link.</summary>
        [SimpleLocalize("Item.Link.Url", "Item.Link.Url.Description", "Property.Category.Link")]
        [SimpleOrder(132)]
        [SimpleMethod("LinkUrl_Method")]
        [MergableProperty(false)]
        public string LinkUrl { get { return linkUrl; } set { linkUrl = value; } }
        void LinkUrl_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = LinkType == Enums.Item.LinkType.Url;
        }
        /// <summary>
        /// Controls whether a Url link opens in a new tab. When it is true and LinkType is Url,
        /// LinkConfirm becomes read-only.
        /// </summary>
        bool linkTab;
        /// <summary>Open destination Url in new tab.</summary>
        [SimpleLocalize("Item.Link.Tab", "Item.Link.Tab.Description", "Property.Category.Link")]
        [SimpleOrder(133)]
        [SimpleMethod("LinkTab_Method")]
        [MergableProperty(false)]
        public bool LinkTab { get { return linkTab; } set { linkTab = value; } }
        void LinkTab_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = LinkType == Enums.Item.LinkType.Url;
        }
        /// <summary>
        /// Time settings passed to the destination panel. It is shown through LinkTimeConverter and
        /// saved as the content of the LinkTime element.
        /// </summary>
        Data.Def.DataSpaceDimension linkTime;
        /// <summary>Time attributes of the destination panel.</summary>
        [SimpleLocalize("Item.Link.Time", "Item.Link.Time.Description", "Property.Category.Link")]
        [SimpleOrder(134)]
        [TypeConverter(typeof(Design.Item.LinkTimeConverter))]
        [SimpleMethod("LinkTime_Method")]
        [MergableProperty(false)]
        public Data.Def.DataSpaceDimension LinkTime { get { return linkTime; } set { linkTime = value; } }
        void LinkTime_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = LinkType == Enums.Item.LinkType.Panel;
            sa.IsReadOnly = LinkPanel == null;
        }
        /// <summary>
        /// Arguments for the destination panel. Entries may be null; each one is written as an
        /// empty LinkArg element and read back as null, so argument positions survive a save and
        /// load.
        /// </summary>
        Data.Def.DataSpaceDimension[] linkArgs;
        /// <summary>Arguments of the destination panel.</summary>
        [SimpleLocalize("Item.Link.Args", "Item.Link.Args.Description", "Property.Category.Link")]
        [SimpleOrder(135)]
        [TypeConverter(typeof(Design.Item.LinkArgsConverter))]
        [Editor(typeof(Design.Item.LinkArgsEditor), typeof(UITypeEditor))]
        [SimpleMethod("LinkArgs_Method")]
        [MergableProperty(false)]
        public Data.Def.DataSpaceDimension[] LinkArgs { get { return linkArgs; } set { linkArgs = value; } }
        void LinkArgs_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = LinkType == Enums.Item.LinkType.Panel;
            sa.IsReadOnly = LinkPanel == null;
        }
        /// <summary>
        /// Asks for confirmation before following the link. It is browsable for any link type
        /// except None.
        /// </summary>
        bool linkConfirm;
        /// <summary>Confirm to open the destination panel.</summary>
        [SimpleLocalize("Item.Link.Confirm", "Item.Link.Confirm.Description", "Property.Category.Link")]
        [SimpleOrder(136)]
        [SimpleMethod("LinkConfirm_Method")]
        public bool LinkConfirm { get { return linkConfirm; } set { linkConfirm = value; } }
        /// <summary>
        /// Confirmation is read-only for a Url link that opens in a new tab, so the flag stays at
        /// whatever value it already had.
        /// </summary>
        void LinkConfirm_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = LinkType != Enums.Item.LinkType.None;
            sa.IsReadOnly = LinkType == Enums.Item.LinkType.Url && LinkTab;
        }

        #endregion

        #region Shape

        /// <summary>
        /// Active shape. Draw dispatches on it, and every shape property's callback compares
        /// against it. It is saved as an int attribute on the Data element and set to Line by the
        /// constructor.
        /// </summary>
        Enums.Item.ShapeType type;
        /// <summary>Shape type.</summary>
        [SimpleLocalize("Item.ShapeItem.Type", "Item.ShapeItem.Type.Description", "Property.Category.Shape")]
        [SimpleOrder(220)]
        public Enums.Item.ShapeType Type { get { return type; } set { type = value; } }
        /// <summary>
        /// Requested line direction. With Auto, DrawLine picks East, South or SouthEast from the
        /// aspect ratio of the item.
        /// </summary>
        Enums.Item.LineDirection lineDirection;
        /// <summary>Draw the line in the given direction.
        /// <para>Set as <see cref="Enums.Item.LineDirection.Auto"/> to draw the line depending on this item's width and height.</para>
        ///</summary>
        [SimpleLocalize("Item.ShapeItem.LineDirection", "Item.ShapeItem.LineDirection.Description", "Property.Category.Style")]
        [SimpleOrder(230)]
        [SimpleMethod("LineDirection_Method")]
        public Enums.Item.LineDirection LineDirection { get { return lineDirection; } set { lineDirection = value; } }
        void LineDirection_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Line;
        }
        /// <summary>
        /// Pen source for the line. DrawLine builds the pen for the item rectangle, then overwrites
        /// its width, dash style and caps.
        /// </summary>
        UI.ShapeColorInfo lineColor;
        /// <summary>Color of the line.</summary>
        [SimpleLocalize("Item.ShapeItem.LineColor", "Item.ShapeItem.LineColor.Description", "Property.Category.Style")]
        [SimpleOrder(231)]
        [SimpleMethod("LineColor_Method")]
        public UI.ShapeColorInfo LineColor { get { return lineColor; } set { lineColor = value; } }
        void LineColor_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Line;
        }
        /// <summary>
        /// Line thickness as a float. It is also used to inset the endpoints so that caps stay
        /// inside the item.
        /// </summary>
        float lineWidth;
        /// <summary>Thickness of the line.</summary>
        [SimpleLocalize("Item.ShapeItem.LineWidth", "Item.ShapeItem.LineWidth.Description", "Property.Category.Style")]
        [SimpleOrder(232)]
        [SimpleMethod("LineWidth_Method")]
        public float LineWidth { get { return lineWidth; } set { lineWidth = value; } }
        void LineWidth_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Line;
        }

        /// <summary>
        /// Dash pattern of the line. Solid, Dash, Dot, DashDot and DashDotDot map to the GDI+
        /// DashStyle of the same name.
        /// </summary>
        Enums.System.LineStyle lineStyle;
        /// <summary>
        /// Style of the line; <see cref="Enums.System.LineStyle"/>.
        /// </summary>
        [SimpleLocalize("Item.ShapeItem.LineStyle", "Item.ShapeItem.LineStyle.Description", "Property.Category.Style")]
        [SimpleOrder(233)]
        [SimpleMethod("LineStyle_Method")]
        public Enums.System.LineStyle LineStyle { get { return lineStyle; } set { lineStyle = value; } }
        void LineStyle_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Line;
        }

        /// <summary>
        /// Cap at the start point. It sets both the pen's StartCap and how far the start point is
        /// pulled inward.
        /// </summary>
        Enums.Item.LineCap lineStartCap;
        /// <summary>Draw cap in the line start point; <see cref="Enums.Item.LineCap"/>.</summary>
        [SimpleLocalize("Item.ShapeItem.LineStartCap", "Item.ShapeItem.LineStartCap.Description", "Property.Category.Style")]
        [SimpleOrder(234)]
        [SimpleMethod("LineStartCap_Method")]
        public Enums.Item.LineCap LineStartCap { get { return lineStartCap; } set { lineStartCap = value; } }
        void LineStartCap_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Line;
        }

        /// <summary>
        /// Cap at the stop point. It sets both the pen's EndCap and how far the stop point is
        /// pulled inward.
        /// </summary>
        Enums.Item.LineCap lineStopCap;
        /// <summary>Draw cap in the line stop point; <see cref="Enums.Item.LineCap"/>.</summary>
        [SimpleLocalize("Item.ShapeItem.LineStopCap", "Item.ShapeItem.LineStopCap.Description", "Property.Category.Style")]
        [SimpleOrder(235)]
        [SimpleMethod("LineStopCap_Method")]
        public Enums.Item.LineCap LineStopCap { get { return lineStopCap; } set { lineStopCap = value; } }
        void LineStopCap_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.ShapeType.Line;
        }

        #endregion

        #endregion

        /// <summary>
        /// Sets size limits: 40x40 by default, at least 1x1, at most 16384 in each direction. It
        /// allows all layout transforms, clears every link field, and selects Line as the shape
        /// type.
        /// </summary>
        public ShapeItem(Factory.DocumentFactory factory)
            : base(factory)
        {
            DefaultSize = new Size(40, 40);
            MaximumSize = new Size(16384, 16384);
            MinimumSize = new Size(1, 1);

            Transform = Designer.Controls.Layout.TransformType.All;

            #region Link

            this.linkType = Enums.Item.LinkType.None;
            this.linkPanel = null;
            this.linkUrl = null;
            this.linkTab = false;
            this.linkTime = null;
            this.linkArgs = null;
            this.linkConfirm = false;

            #endregion

            #region Shape

            type = Enums.Item.ShapeType.Line;

            #region Line

            // Seeds defaults for all five shapes, not only the active one. Each shape therefore
            // starts with its own colour objects and widths, so changing Type later finds settings
            // ready to draw. ReadXml only overwrites what the XML contains.
            Line();

            #endregion

            #region Rectangle

            Rectangle();
            #endregion

            #region Ellipse

            Ellipse();
            #endregion

            #region Arrow

            Arrow();
            #endregion

            #region Equation

            Equation();
            #endregion

            #endregion
        }

        #region Overrides

        /// <summary>
        /// The one-argument form reads everything, including the link settings.
        /// </summary>
        public override void ReadXml(XmlReader reader) { ReadXml(reader, false); }
        /// <summary>
        /// Reads the base item first, then moves forward through Tag, Style and Common. This must
        /// follow the order WriteXml produces, because the XmlReader only moves forward. When
        /// styleOnly is true, the link settings are skipped and keep their current values.
        /// </summary>
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            base.ReadXml(reader, styleOnly);

            XmlUtil.ReadTo(reader, Tag);
            XmlUtil.ReadTo(reader, "Style");
            XmlUtil.ReadTo(reader, "Common");
            if (!styleOnly)
            {
                #region Link

                // A missing LinkType attribute becomes 0 before the cast. Missing boolean
                // attributes become false.
                LinkType = (Enums.Item.LinkType)XmlUtil.ToInt32(reader.GetAttribute("LinkType"), 0);
                LinkUrl = reader.GetAttribute("LinkUrl");
                LinkTab = XmlUtil.ToBool(reader.GetAttribute("LinkTab"), false);
                LinkConfirm = XmlUtil.ToBool(reader.GetAttribute("LinkConfirm"), false);

                // WriteXml always writes LinkPanel, empty when there is no panel. A non-empty
                // element builds a new panel from the reader; an empty one leaves LinkPanel
                // unchanged.
                XmlUtil.ReadTo(reader, "LinkPanel");
                if (!reader.IsEmptyElement) LinkPanel = new Object.CyraVexPanel(reader);

                // The reader may stop on a node other than LinkArgs, so the name is checked before
                // parsing. A missing or empty LinkArgs element sets LinkArgs to null.
                XmlUtil.ReadTo(reader, "LinkArgs", "Common");
                if (reader.Name == "LinkArgs" && !reader.IsEmptyElement)
                {
                    List<Data.Def.DataSpaceDimension> args = new List<Data.Def.DataSpaceDimension>();

                    // Collects each LinkArg element in document order until the closing LinkArgs
                    // tag. An empty LinkArg adds null so that later arguments keep their index.
                    // For example, <LinkArg/> followed by one with content gives a two-item array
                    // whose first entry is null.
                    while (XmlUtil.Read(reader))
                        if (reader.Name == "LinkArg" && reader.NodeType == XmlNodeType.Element)
                        {
                            if (!reader.IsEmptyElement) args.Add(new Data.Def.DataSpaceDimension(reader));
                            else args.Add(null);
                        }
                        else if (reader.Name == "LinkArgs" && reader.NodeType == XmlNodeType.EndElement)
                            break;
                    LinkArgs = args.ToArray();
                }
                else LinkArgs = null;

                // LinkTime is parsed only when the reader actually landed on a non-empty LinkTime
                // element. Otherwise the current value is kept.
                XmlUtil.ReadTo(reader, "LinkTime", "Common");
                if (reader.Name == "LinkTime" && !reader.IsEmptyElement)
                    LinkTime = new Data.Def.DataSpaceDimension(reader);

                #endregion
            }

            // Data holds the Type attribute and the five shape elements, and it is read whether or
            // not styleOnly is true.
            XmlUtil.ReadTo(reader, "Data");

            #region Shape

            // Assigned to the field directly. A missing attribute becomes 0 before the cast.
            type = (Enums.Item.ShapeType)XmlUtil.ToInt32(reader.GetAttribute("Type"), 0);

            // Reads shapes in the same order WriteXml writes them, since each helper only searches
            // forward. A helper whose element is not found within Tag leaves that shape's
            // constructor defaults in place.
            ReadLine(reader);
            ReadRectangle(reader);
            ReadEllipse(reader);
            ReadArrow(reader);
            ReadEquation(reader);

            #endregion
        }
        /// <summary>
        /// The one-argument form writes everything, including the link settings.
        /// </summary>
        public override void WriteXml(XmlWriter writer) { WriteXml(writer, false); }
        /// <summary>
        /// Writes the base item, then the Tag element. Inside it go an empty Style element and a
        /// Common element, which carries link data only when styleOnly is false. Data follows,
        /// holding the Type attribute and all five shape elements. The Common element is written
        /// even when styleOnly is true, so ReadXml always finds it.
        /// </summary>
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            base.WriteXml(writer, styleOnly);
            writer.WriteStartElement(Tag);
            writer.WriteStartElement("Style");
            writer.WriteEndElement();
            writer.WriteStartElement("Common");
            if (!styleOnly)
            {
                #region Link

                // Attributes go first because XmlWriter accepts attributes only before any child
                // content of the open element. Moving them below the LinkPanel element would
                // throw.
                writer.WriteAttributeString("LinkType", XmlUtil.ToString((int)LinkType));
                writer.WriteAttributeString("LinkUrl", LinkUrl);
                writer.WriteAttributeString("LinkTab", XmlUtil.ToString(LinkTab));
                writer.WriteAttributeString("LinkConfirm", XmlUtil.ToString(LinkConfirm));

                // Always written, empty when no panel is set, so ReadXml can rely on finding the
                // element.
                writer.WriteStartElement("LinkPanel");
                if (LinkPanel != null) LinkPanel.WriteXml(writer);
                writer.WriteEndElement();

                // Always written, empty when LinkArgs is null. Each argument becomes its own
                // LinkArg element, and a null entry becomes an empty one to keep its position.
                writer.WriteStartElement("LinkArgs");
                if (LinkArgs != null) foreach (Data.Def.DataSpaceDimension arg in LinkArgs)
                {
                    writer.WriteStartElement("LinkArg");
                    if (arg != null) arg.WriteXml(writer);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteStartElement("LinkTime");
                if (LinkTime != null) LinkTime.WriteXml(writer);
                writer.WriteEndElement();

                #endregion
            }
            // Closes Common. The next two closes at the end of the method end Data and then Tag.
            writer.WriteEndElement();
            writer.WriteStartElement("Data");

            #region Shape

            // Written before the shape children, again because attributes must precede child
            // elements.
            writer.WriteAttributeString("Type", XmlUtil.ToString((int)Type));

            // All five shapes are written every time, whatever Type is, so switching Type after
            // loading keeps the other shapes' settings.
            WriteLine(writer, styleOnly);
            WriteRectangle(writer, styleOnly);
            WriteEllipse(writer, styleOnly);
            WriteArrow(writer, styleOnly);
            WriteEquation(writer, styleOnly);

            #endregion

            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Draws only the shape selected by Type, inside r. A Type value not listed draws nothing.
        /// Any exception from a DrawX method is logged as a warning and not rethrown, so a failed
        /// shape does not stop the caller's drawing.
        /// </summary>
        public override void Draw(MetaGraphics g, Rectangle r)
        {
            Logger.Debug("Drawing...");
            try
            {
                switch (Type)
                {
                    case Enums.Item.ShapeType.Line:
                        DrawLine(g, r);
                        break;

                    case Enums.Item.ShapeType.Rectangle:
                        DrawRectangle(g, r);
                        break;

                    case Enums.Item.ShapeType.Ellipse:
                        DrawEllipse(g, r);
                        break;

                    case Enums.Item.ShapeType.Arrow:
                        DrawArrow(g, r);
                        break;

                    case Enums.Item.ShapeType.Equation:
                        DrawEquation(g, r);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Warning(ex);
            }
            Logger.Debug("Drawing completed.");
        }

        #endregion

        #region Generic Shape

        #region Line
        #region Read/Write

        /// <summary>
        /// Default line: Auto direction, a solid single-colour pen 1 unit wide, solid dashes and
        /// square caps at both ends.
        /// </summary>
        void Line()
        {
            LineDirection = Enums.Item.LineDirection.Auto;
            lineColor = new UI.ShapeColorInfo();
            lineColor.Type = Enums.System.ColorType.Solid;
            lineColor.Color = Color.FromArgb(112, 112, 112);
            lineColor.GradientColor = Color.White;
            lineWidth = 1.0f;
            LineStyle = Enums.System.LineStyle.Solid;
            LineStartCap = Enums.Item.LineCap.Square;
            LineStopCap = Enums.Item.LineCap.Square;
        }
        /// <summary>
        /// Looks for a Line element without leaving Tag. If none is found, the current line
        /// settings stay. Missing enum attributes become 0, and a missing width becomes 1.0.
        /// LineColor is replaced only when its element has content.
        /// </summary>
        void ReadLine(XmlReader reader)
        {
            XmlUtil.ReadTo(reader, "Line", Tag);
            if (reader.Name == "Line")
            {
                LineDirection = (Enums.Item.LineDirection)XmlUtil.ToInt32(reader.GetAttribute("LineDirection"), 0);
                lineWidth = XmlUtil.ToFloat(reader.GetAttribute("LineWidth"), 1.0f);
                LineStyle = (Enums.System.LineStyle)XmlUtil.ToInt32(reader.GetAttribute("LineStyle"), 0);
                LineStartCap = (Enums.Item.LineCap)XmlUtil.ToInt32(reader.GetAttribute("LineStartCap"), 0);
                LineStopCap = (Enums.Item.LineCap)XmlUtil.ToInt32(reader.GetAttribute("LineStopCap"), 0);

                XmlUtil.ReadTo(reader, "LineColor");
                if (!reader.IsEmptyElement) lineColor = new UI.ShapeColorInfo(reader);
            }
        }
        /// <summary>
        /// Writes every line setting as attributes, then LineColor as a child element, empty when
        /// the colour is null.
        /// </summary>
        void WriteLine(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement("Line");
            writer.WriteAttributeString("LineDirection", XmlUtil.ToString((int)LineDirection));
            writer.WriteAttributeString("LineWidth", XmlUtil.ToString(lineWidth));
            writer.WriteAttributeString("LineStyle", XmlUtil.ToString((int)LineStyle));
            writer.WriteAttributeString("LineStartCap", XmlUtil.ToString((int)LineStartCap));
            writer.WriteAttributeString("LineStopCap", XmlUtil.ToString((int)LineStopCap));

            writer.WriteStartElement("LineColor");
            if (lineColor != null) lineColor.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws nothing unless both sides exceed 1. Width and height are reduced by 1 so that
        /// points at r.X + r.Width or r.Y + r.Height land on the last column or row inside the item
        /// rather than just past it.
        /// </summary>
        void DrawLine(MetaGraphics g, Rectangle r)
        {
            if (r.Width > 1 && r.Height > 1)
            {
                r = new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1);

                // Auto picks East when the width is more than twice the height, South when the
                // height is more than twice the width, and SouthEast otherwise. For example,
                // 100x30 gives East, 30x100 gives South and 60x50 gives SouthEast.
                Enums.Item.LineDirection d = LineDirection == Enums.Item.LineDirection.Auto
                    ? (r.Height * 2 < r.Width ? Enums.Item.LineDirection.East :
                    (r.Width * 2 < r.Height ? Enums.Item.LineDirection.South : Enums.Item.LineDirection.SouthEast))
                    : LineDirection;

                // Inset for the start point, because GDI+ caps extend past the endpoint. Square,
                // Round and Triangle extend about half the pen width, and SquareAnchor,
                // RoundAnchor and DiamondAnchor about a full width. Any other cap, including
                // ArrowAnchor, gets 0. With LineWidth 4, a Square start is moved 2 inward and a
                // RoundAnchor start 4.
                float start = LineStartCap == Enums.Item.LineCap.Square || LineStartCap == Enums.Item.LineCap.Round || LineStartCap == Enums.Item.LineCap.Triangle
                    ? (LineWidth / 2)
                    : (LineStartCap == Enums.Item.LineCap.SquareAnchor || LineStartCap == Enums.Item.LineCap.RoundAnchor || LineStartCap == Enums.Item.LineCap.DiamondAnchor
                        ? LineWidth : 0);
                // Same rule as the start inset, applied to the stop cap.
                float stop = LineStopCap == Enums.Item.LineCap.Square || LineStopCap == Enums.Item.LineCap.Round || LineStopCap == Enums.Item.LineCap.Triangle
                    ? (LineWidth / 2)
                    : (LineStopCap == Enums.Item.LineCap.SquareAnchor || LineStopCap == Enums.Item.LineCap.RoundAnchor || LineStopCap == Enums.Item.LineCap.DiamondAnchor
                        ? LineWidth : 0);

                // Any direction not handled below leaves both points at PointF.Empty, so the line
                // has zero length.
                PointF start2 = PointF.Empty;
                PointF stop2 = PointF.Empty;
                switch (d)
                {
                    // Vertical lines use r.Width / 2 in integer arithmetic. A width of 99
                    // therefore puts the line at r.X + 49, not 49.5.
                    case Enums.Item.LineDirection.North:
                        start2 = new PointF(r.X + r.Width / 2, r.Y + r.Height - start);
                        stop2 = new PointF(r.X + r.Width / 2, r.Y + stop);
                        break;

                    case Enums.Item.LineDirection.East:
                        start2 = new PointF(r.X + start, r.Y + r.Height / 2);
                        stop2 = new PointF(r.X + r.Width - stop, r.Y + r.Height / 2);
                        break;

                    case Enums.Item.LineDirection.South:
                        start2 = new PointF(r.X + r.Width / 2, r.Y + start);
                        stop2 = new PointF(r.X + r.Width / 2, r.Y + r.Height - stop);
                        break;

                    case Enums.Item.LineDirection.West:
                        start2 = new PointF(r.X + r.Width - start, r.Y + r.Height / 2);
                        stop2 = new PointF(r.X + stop, r.Y + r.Height / 2);
                        break;

                    // Diagonal cases apply the same inset on both axes. A NorthEast line runs from
                    // the bottom-left corner, moved start units right and up, to the top-right
                    // corner, moved stop units left and down.
                    case Enums.Item.LineDirection.NorthEast:
                        start2 = new PointF(r.X + start, r.Y + r.Height - start);
                        stop2 = new PointF(r.X + r.Width - stop, r.Y + stop);
                        break;

                    case Enums.Item.LineDirection.NorthWest:
                        start2 = new PointF(r.X + r.Width - start, r.Y + r.Height - start);
                        stop2 = new PointF(r.X + stop, r.Y + stop);
                        break;

                    case Enums.Item.LineDirection.SouthEast:
                        start2 = new PointF(r.X + start, r.Y + start);
                        stop2 = new PointF(r.X + r.Width - stop, r.Y + r.Height - stop);
                        break;

                    case Enums.Item.LineDirection.SouthWest:
                        start2 = new PointF(r.X + r.Width - start, r.Y + start);
                        stop2 = new PointF(r.X + stop, r.Y + r.Height - stop);
                        break;
                }

                // The pen is built for the reduced rectangle, so any gradient spans the item.
                // Width, dash style and caps are then overwritten from this item's settings.
                Pen p = LineColor.Pen(r);
                p.Width = LineWidth;
                // A LineStyle value not listed keeps the dash style of the pen that LineColor
                // returned.
                switch (LineStyle)
                {
                    case Enums.System.LineStyle.Solid:
                        p.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                        break;
                    case Enums.System.LineStyle.Dash:
                        p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                        break;
                    case Enums.System.LineStyle.Dot:
                        p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        break;
                    case Enums.System.LineStyle.DashDot:
                        p.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
                        break;
                    case Enums.System.LineStyle.DashDotDot:
                        p.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                        break;
                }
                // Maps the item's cap enum onto the GDI+ LineCap of the same name. An unlisted
                // value keeps the pen's existing cap.
                switch (LineStartCap)
                {
                    case Enums.Item.LineCap.Square: p.StartCap = LineCap.Square; break;
                    case Enums.Item.LineCap.Round: p.StartCap = LineCap.Round; break;
                    case Enums.Item.LineCap.Triangle: p.StartCap = LineCap.Triangle; break;
                    case Enums.Item.LineCap.SquareAnchor: p.StartCap = LineCap.SquareAnchor; break;
                    case Enums.Item.LineCap.RoundAnchor: p.StartCap = LineCap.RoundAnchor; break;
                    case Enums.Item.LineCap.DiamondAnchor: p.StartCap = LineCap.DiamondAnchor; break;
                    case Enums.Item.LineCap.ArrowAnchor: p.StartCap = LineCap.ArrowAnchor; break;
                }
                switch (LineStopCap)
                {
                    case Enums.Item.LineCap.Square: p.EndCap = LineCap.Square; break;
                    case Enums.Item.LineCap.Round: p.EndCap = LineCap.Round; break;
                    case Enums.Item.LineCap.Triangle: p.EndCap = LineCap.Triangle; break;
                    case Enums.Item.LineCap.SquareAnchor: p.EndCap = LineCap.SquareAnchor; break;
                    case Enums.Item.LineCap.RoundAnchor: p.EndCap = LineCap.RoundAnchor; break;
                    case Enums.Item.LineCap.DiamondAnchor: p.EndCap = LineCap.DiamondAnchor; break;
                    case Enums.Item.LineCap.ArrowAnchor: p.EndCap = LineCap.ArrowAnchor; break;
                }

                g.DrawLine(p, start2, stop2);

                // The pen is created per call, so it is disposed right after drawing.
                p.Dispose();
            }
        }

        #endregion
        #endregion

        #region Rectangle
        #region Read/Write

        /// <summary>
        /// Default rectangle: a solid fill with transparency 0.25 and a forward-diagonal gradient
        /// setting, plus a solid border 1 unit wide in a separate colour object, also at
        /// transparency 0.25.
        /// </summary>
        void Rectangle()
        {
            rectangleColor = new UI.ShapeColorInfo();
            rectangleColor.Type = Enums.System.ColorType.Solid;
            rectangleColor.Color = Color.FromArgb(0xFF, 0x70, 0x43);
            rectangleColor.GradientColor = Color.White;
            rectangleColor.GradientType = Enums.System.GradientType.ForwardDiagonal;
            rectangleColor.Transparency = 0.25;
            RectangleBorderStyle = Enums.Item.ShapeBorderStyle.Solid;
            rectangleBorderColor = new UI.ShapeColorInfo();
            rectangleBorderColor.Type = Enums.System.ColorType.Solid;
            rectangleBorderColor.Color = Color.FromArgb(0x70, 0x70, 0x70);
            rectangleBorderColor.GradientColor = Color.White;
            rectangleBorderColor.Transparency = 0.25;
            rectangleBorderWidth = 1;
        }
        /// <summary>
        /// Works like ReadLine, but a missing border style becomes 1 and a missing border width
        /// becomes 1. The two colour elements are read in the order WriteRectangle writes them.
        /// </summary>
        void ReadRectangle(XmlReader reader)
        {
            XmlUtil.ReadTo(reader, "Rectangle", Tag);
            if (reader.Name == "Rectangle")
            {
                RectangleBorderStyle = (Enums.Item.ShapeBorderStyle)XmlUtil.ToInt32(reader.GetAttribute("RectangleBorderStyle"), 1);
                rectangleBorderWidth = XmlUtil.ToInt32(reader.GetAttribute("RectangleBorderWidth"), 1);

                XmlUtil.ReadTo(reader, "RectangleColor");
                if (!reader.IsEmptyElement) rectangleColor = new UI.ShapeColorInfo(reader);
                XmlUtil.ReadTo(reader, "RectangleBorderColor");
                if (!reader.IsEmptyElement) rectangleBorderColor = new UI.ShapeColorInfo(reader);
            }
        }
        /// <summary>
        /// Writes border style and width as attributes, then the fill and border colours as child
        /// elements. Each colour element is empty when its colour is null.
        /// </summary>
        void WriteRectangle(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement("Rectangle");
            writer.WriteAttributeString("RectangleBorderStyle", XmlUtil.ToString((int)RectangleBorderStyle));
            writer.WriteAttributeString("RectangleBorderWidth", XmlUtil.ToString(rectangleBorderWidth));

            writer.WriteStartElement("RectangleColor");
            if (rectangleColor != null) rectangleColor.WriteXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement("RectangleBorderColor");
            if (rectangleBorderColor != null) rectangleBorderColor.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        #endregion

        #region Draw

        /// <summary>
        /// Fills first and draws the border second, so the outline is painted over the edge of the
        /// fill. Width and height are reduced by 1 as in DrawLine.
        /// </summary>
        void DrawRectangle(MetaGraphics g, Rectangle r)
        {
            if (r.Width > 1 && r.Height > 1)
            {
                r = new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1);

                Brush b = rectangleColor.Brush(r);
                g.FillRectangle(b, r);
                b.Dispose();

                if (RectangleBorderStyle != Enums.Item.ShapeBorderStyle.None)
                {
                    Pen p = rectangleBorderColor.Pen(r);
                    p.Width = rectangleBorderWidth;
                    switch (RectangleBorderStyle)
                    {
                        case Enums.Item.ShapeBorderStyle.Solid: p.DashStyle = DashStyle.Solid; break;
                        case Enums.Item.ShapeBorderStyle.Dash: p.DashStyle = DashStyle.Dash; break;
                        case Enums.Item.ShapeBorderStyle.Dot: p.DashStyle = DashStyle.Dot; break;
                        case Enums.Item.ShapeBorderStyle.DashDot: p.DashStyle = DashStyle.DashDot; break;
                        case Enums.Item.ShapeBorderStyle.DashDotDot: p.DashStyle = DashStyle.DashDotDot; break;
                    }
                    // Inset alignment keeps a wide border inside the rectangle. A width of 5
                    // therefore grows inward rather than being centred on the edge and clipped by
                    // the item.
                    p.Alignment = PenAlignment.Inset;
                    g.DrawRectangle(p, r);
                    p.Dispose();
                }
            }
        }

        #endregion
        #endregion

        #region Ellipse
        #region Read/Write

        /// <summary>
        /// Default ellipse: a solid fill at transparency 0.25 with a forward-diagonal gradient
        /// setting, and a solid border 1 unit wide at transparency 0.25.
        /// </summary>
        void Ellipse()
        {
            ellipseColor = new UI.ShapeColorInfo();
            ellipseColor.Type = Enums.System.ColorType.Solid;
            ellipseColor.Color = Color.FromArgb(0xFF, 0xAB, 0x91);
            ellipseColor.GradientColor = Color.White;
            ellipseColor.GradientType = Enums.System.GradientType.ForwardDiagonal;
            ellipseColor.Transparency = 0.25;
            EllipseBorderStyle = Enums.Item.ShapeBorderStyle.Solid;
            ellipseBorderColor = new UI.ShapeColorInfo();
            ellipseBorderColor.Type = Enums.System.ColorType.Solid;
            ellipseBorderColor.Color = Color.FromArgb(0x70, 0x70, 0x70);
            ellipseBorderColor.GradientColor = Color.White;
            ellipseBorderColor.Transparency = 0.25;
            ellipseBorderWidth = 1;
        }
        /// <summary>
        /// Looks for Ellipse inside Tag. A missing border style or width becomes 1. A colour is
        /// replaced only when its element has content.
        /// </summary>
        void ReadEllipse(XmlReader reader)
        {
            XmlUtil.ReadTo(reader, "Ellipse", Tag);
            if (reader.Name == "Ellipse")
            {
                EllipseBorderStyle = (Enums.Item.ShapeBorderStyle)XmlUtil.ToInt32(reader.GetAttribute("EllipseBorderStyle"), 1);
                ellipseBorderWidth = XmlUtil.ToInt32(reader.GetAttribute("EllipseBorderWidth"), 1);

                XmlUtil.ReadTo(reader, "EllipseColor");
                if (!reader.IsEmptyElement) ellipseColor = new UI.ShapeColorInfo(reader);
                XmlUtil.ReadTo(reader, "EllipseBorderColor");
                if (!reader.IsEmptyElement) ellipseBorderColor = new UI.ShapeColorInfo(reader);
            }
        }
        /// <summary>
        /// Writes the ellipse settings in the order ReadEllipse expects: attributes first, then
        /// EllipseColor, then EllipseBorderColor.
        /// </summary>
        void WriteEllipse(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement("Ellipse");
            writer.WriteAttributeString("EllipseBorderStyle", XmlUtil.ToString((int)EllipseBorderStyle));
            writer.WriteAttributeString("EllipseBorderWidth", XmlUtil.ToString(ellipseBorderWidth));

            writer.WriteStartElement("EllipseColor");
            if (ellipseColor != null) ellipseColor.WriteXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement("EllipseBorderColor");
            if (ellipseBorderColor != null) ellipseBorderColor.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        #endregion

        #region Draw

        /// <summary>
        /// Same fill-then-outline pattern as DrawRectangle. The ellipse fits the rectangle reduced
        /// by 1, and the border is inset so it stays within the fill's bounds.
        /// </summary>
        void DrawEllipse(MetaGraphics g, Rectangle r)
        {
            if (r.Width > 1 && r.Height > 1)
            {
                r = new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1);

                Brush b = ellipseColor.Brush(r);
                g.FillEllipse(b, r);
                b.Dispose();

                if (EllipseBorderStyle != Enums.Item.ShapeBorderStyle.None)
                {
                    Pen p = ellipseBorderColor.Pen(r);
                    p.Width = ellipseBorderWidth;
                    switch (EllipseBorderStyle)
                    {
                        case Enums.Item.ShapeBorderStyle.Solid: p.DashStyle = DashStyle.Solid; break;
                        case Enums.Item.ShapeBorderStyle.Dash: p.DashStyle = DashStyle.Dash; break;
                        case Enums.Item.ShapeBorderStyle.Dot: p.DashStyle = DashStyle.Dot; break;
                        case Enums.Item.ShapeBorderStyle.DashDot: p.DashStyle = DashStyle.DashDot; break;
                        case Enums.Item.ShapeBorderStyle.DashDotDot: p.DashStyle = DashStyle.DashDotDot; break;
                    }
                    p.Alignment = PenAlignment.Inset;
                    g.DrawEllipse(p, r);
                    p.Dispose();
                }
            }
        }
        #endregion
        #endregion

        #region Arrow
        #region Read/Write

        /// <summary>
        /// Default arrow: a solid fill at transparency 0.25 with a forward-diagonal gradient
        /// setting, and a solid border 1 unit wide at transparency 0.25. ArrowDirection keeps the
        /// enum's default value.
        /// </summary>
        void Arrow()
        {
            arrowColor = new UI.ShapeColorInfo();
            arrowColor.Type = Enums.System.ColorType.Solid;
            arrowColor.Color = Color.FromArgb(0x4D, 0xB6, 0xAC);
            arrowColor.GradientColor = Color.White;
            arrowColor.GradientType = Enums.System.GradientType.ForwardDiagonal;
            arrowColor.Transparency = 0.25;
            ArrowBorderStyle = Enums.Item.ShapeBorderStyle.Solid;
            arrowBorderColor = new UI.ShapeColorInfo();
            arrowBorderColor.Type = Enums.System.ColorType.Solid;
            arrowBorderColor.Color = Color.FromArgb(0x70, 0x70, 0x70);
            arrowBorderColor.GradientColor = Color.White;
            arrowBorderColor.Transparency = 0.25;
            arrowBorderWidth = 1;
        }
        /// <summary>
        /// Looks for Arrow inside Tag. A missing direction becomes 0, and a missing border style or
        /// width becomes 1. Colours are replaced only from non-empty elements.
        /// </summary>
        void ReadArrow(XmlReader reader)
        {
            XmlUtil.ReadTo(reader, "Arrow", Tag);
            if (reader.Name == "Arrow")
            {
                ArrowDirection = (Enums.Item.ArrowDirection)XmlUtil.ToInt32(reader.GetAttribute("ArrowDirection"), 0);
                ArrowBorderStyle = (Enums.Item.ShapeBorderStyle)XmlUtil.ToInt32(reader.GetAttribute("ArrowBorderStyle"), 1);
                arrowBorderWidth = XmlUtil.ToInt32(reader.GetAttribute("ArrowBorderWidth"), 1);

                XmlUtil.ReadTo(reader, "ArrowColor");
                if (!reader.IsEmptyElement) arrowColor = new UI.ShapeColorInfo(reader);
                XmlUtil.ReadTo(reader, "ArrowBorderColor");
                if (!reader.IsEmptyElement) arrowBorderColor = new UI.ShapeColorInfo(reader);
            }
        }
        /// <summary>
        /// Writes direction, border style and width as attributes, then the two colour elements.
        /// </summary>
        void WriteArrow(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement("Arrow");
            writer.WriteAttributeString("ArrowDirection", XmlUtil.ToString((int)ArrowDirection));
            writer.WriteAttributeString("ArrowBorderStyle", XmlUtil.ToString((int)ArrowBorderStyle));
            writer.WriteAttributeString("ArrowBorderWidth", XmlUtil.ToString(arrowBorderWidth));

            writer.WriteStartElement("ArrowColor");
            if (arrowColor != null) arrowColor.WriteXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement("ArrowBorderColor");
            if (arrowBorderColor != null) arrowBorderColor.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        #endregion

        #region Draw

        /// <summary>
        /// Builds an eight-point closed polygon: a shaft one third of the cross size wide plus a
        /// triangular head. It fills the polygon and, unless the border style is None, outlines it.
        /// Width and height are first reduced by 1, as in the other shapes.
        /// </summary>
        void DrawArrow(MetaGraphics g, Rectangle r)
        {
            if (r.Width > 1 && r.Height > 1)
            {
                r = new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1);
                // Auto resolves to East when the height is less than the width, otherwise to
                // South, so a square item points South.
                Enums.Item.ArrowDirection d = ArrowDirection == Enums.Item.ArrowDirection.Auto
                    ? (r.Height < r.Width ? Enums.Item.ArrowDirection.East : Enums.Item.ArrowDirection.South)
                    : ArrowDirection;

                // x and y mark where the head begins and where the shaft edges lie. The shaft runs
                // between one third and two thirds of the cross dimension.
                float x, y;
                PointF[] array = null;
                switch (d)
                {
                    case Enums.Item.ArrowDirection.North:
                        // North: the head is half the width tall, but never more than half the
                        // height. For 40x100, 100 − 20 = 80 is not below 50, so y = 20. For
                        // 100x40, 40 − 50 = −10 is below 20, so y = 20, which is half the height.
                        x = r.Width / 3.0f;
                        y = r.Height - r.Width * 0.5f < r.Height * 0.5f ? r.Height * 0.5f : r.Width * 0.5f;
                        array = new PointF[] {
                            new PointF(r.X + x, r.Y + r.Height),
                            new PointF(r.X + x, r.Y + y),
                            new PointF(r.X, r.Y + y),
                            new PointF(r.X + r.Width * 0.5f, r.Y),
                            new PointF(r.X + r.Width, r.Y + y),
                            new PointF(r.X + x * 2, r.Y + y),
                            new PointF(r.X + x * 2, r.Y + r.Height),
                            new PointF(r.X + x, r.Y + r.Height)
                        };
                        break;

                    case Enums.Item.ArrowDirection.East:
                        // East: the head starts half the height before the right edge, but no
                        // earlier than the middle. For 100x40, x = 100 − 20 = 80 and y ≈ 13.3,
                        // giving a shaft from (0, 13.3) to (80, 26.7) and a tip at (100, 20). For
                        // 30x40, 30 − 20 = 10 is below 15, so x = 15.
                        x = r.Width - r.Height * 0.5f < r.Width * 0.5f ? r.Width * 0.5f : r.Width - r.Height * 0.5f;
                        y = r.Height / 3.0f;
                        array = new PointF[] {
                            new PointF(r.X, r.Y + y),
                            new PointF(r.X + x, r.Y + y),
                            new PointF(r.X + x, r.Y),
                            new PointF(r.X + r.Width, r.Y + r.Height * 0.5f),
                            new PointF(r.X + x, r.Y + r.Height),
                            new PointF(r.X + x, r.Y + y * 2),
                            new PointF(r.X, r.Y + y * 2),
                            new PointF(r.X, r.Y + y)
                        };
                        break;

                    case Enums.Item.ArrowDirection.South:
                        // South mirrors North. The head base sits half the width above the bottom,
                        // but no higher than mid-height. For 40x100, y = 100 − 20 = 80.
                        x = r.Width / 3.0f;
                        y = r.Height - r.Width * 0.5f < r.Height * 0.5f ? r.Height * 0.5f : r.Height - r.Width * 0.5f;
                        array = new PointF[] {
                            new PointF(r.X + x * 2, r.Y),
                            new PointF(r.X + x * 2, r.Y + y),
                            new PointF(r.X + r.Width, r.Y + y),
                            new PointF(r.X + r.Width * 0.5f, r.Y + r.Height),
                            new PointF(r.X, r.Y + y),
                            new PointF(r.X + x, r.Y + y),
                            new PointF(r.X + x, r.Y),
                            new PointF(r.X + x * 2, r.Y)
                        };
                        break;

                    case Enums.Item.ArrowDirection.West:
                        // West mirrors East. The head base sits half the height from the left
                        // edge, or at mid-width when the head would pass the middle. For 100x40, x
                        // = 20. For 30x40, 30 − 20 = 10 is below 15, so x = 15.
                        x = r.Width - r.Height * 0.5f < r.Width * 0.5f ? r.Width * 0.5f : r.Height * 0.5f;
                        y = r.Height / 3.0f;
                        array = new PointF[] {
                            new PointF(r.X + r.Width, r.Y + y),
                            new PointF(r.X + x, r.Y + y),
                            new PointF(r.X + x, r.Y),
                            new PointF(r.X, r.Y + r.Height * 0.5f),
                            new PointF(r.X + x, r.Y + r.Height),
                            new PointF(r.X + x, r.Y + y * 2),
                            new PointF(r.X + r.Width, r.Y + y * 2),
                            new PointF(r.X + r.Width, r.Y + y)
                        };
                        break;
                }

                // A direction other than the four handled leaves array null, and nothing is drawn.
                // Each polygon repeats its first point at the end.
                if (array != null)
                {
                    Brush b = ArrowColor.Brush(r);
                    g.FillPolygon(b, array);
                    b.Dispose();

                    if (ArrowBorderStyle != Enums.Item.ShapeBorderStyle.None)
                    {
                        // Inset alignment keeps the outline inside the polygon, as in the
                        // rectangle and ellipse.
                        Pen p = ArrowBorderColor.Pen(r);
                        p.Width = ArrowBorderWidth;
                        switch (ArrowBorderStyle)
                        {
                            case Enums.Item.ShapeBorderStyle.Solid: p.DashStyle = DashStyle.Solid; break;
                            case Enums.Item.ShapeBorderStyle.Dash: p.DashStyle = DashStyle.Dash; break;
                            case Enums.Item.ShapeBorderStyle.Dot: p.DashStyle = DashStyle.Dot; break;
                            case Enums.Item.ShapeBorderStyle.DashDot: p.DashStyle = DashStyle.DashDot; break;
                            case Enums.Item.ShapeBorderStyle.DashDotDot: p.DashStyle = DashStyle.DashDotDot; break;
                        }
                        p.Alignment = PenAlignment.Inset;
                        g.DrawPolygon(p, array);
                        p.Dispose();
                    }
                }
            }
        }

        #endregion
        #endregion

        #region Equation
        #region Read/Write

        /// <summary>
        /// Default equation: Addition, with a solid fill at transparency 0.25 and a
        /// forward-diagonal gradient setting, and a solid border 1 unit wide at transparency 0.25.
        /// </summary>
        void Equation()
        {
            equationShape = Enums.Item.EquationShape.Addition;
            equationColor = new UI.ShapeColorInfo();
            equationColor.Type = Enums.System.ColorType.Solid;
            equationColor.Color = Color.FromArgb(0x00, 0x79, 0x6B);
            equationColor.GradientColor = Color.White;
            equationColor.GradientType = Enums.System.GradientType.ForwardDiagonal;
            equationColor.Transparency = 0.25;
            EquationBorderStyle = Enums.Item.ShapeBorderStyle.Solid;
            equationBorderColor = new UI.ShapeColorInfo();
            equationBorderColor.Type = Enums.System.ColorType.Solid;
            equationBorderColor.Color = Color.FromArgb(0x70, 0x70, 0x70);
            equationBorderColor.GradientColor = Color.White;
            equationBorderColor.Transparency = 0.25;
            equationBorderWidth = 1;
        }
        /// <summary>
        /// Looks for Equation inside Tag. A missing shape becomes 0, and a missing border style or
        /// width becomes 1. Colours are replaced only from non-empty elements.
        /// </summary>
        void ReadEquation(XmlReader reader)
        {
            XmlUtil.ReadTo(reader, "Equation", Tag);
            if (reader.Name == "Equation")
            {
                EquationShape = (Enums.Item.EquationShape)XmlUtil.ToInt32(reader.GetAttribute("EquationShape"), 0);
                EquationBorderStyle = (Enums.Item.ShapeBorderStyle)XmlUtil.ToInt32(reader.GetAttribute("EquationBorderStyle"), 1);
                equationBorderWidth = XmlUtil.ToInt32(reader.GetAttribute("EquationBorderWidth"), 1);

                XmlUtil.ReadTo(reader, "EquationColor");
                if (!reader.IsEmptyElement) { equationColor = new UI.ShapeColorInfo(reader); }
                XmlUtil.ReadTo(reader, "EquationBorderColor");
                if (!reader.IsEmptyElement) { equationBorderColor = new UI.ShapeColorInfo(reader); }
            }
        }
        /// <summary>
        /// Writes the symbol, border style and width as attributes, then EquationColor and
        /// EquationBorderColor as child elements.
        /// </summary>
        void WriteEquation(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement("Equation");
            writer.WriteAttributeString("EquationShape", XmlUtil.ToString((int)EquationShape));
            writer.WriteAttributeString("EquationBorderStyle", XmlUtil.ToString((int)EquationBorderStyle));
            writer.WriteAttributeString("EquationBorderWidth", XmlUtil.ToString(equationBorderWidth));

            writer.WriteStartElement("EquationColor");
            if (equationColor != null) equationColor.WriteXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement("EquationBorderColor");
            if (equationBorderColor != null) equationBorderColor.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        #endregion

        #region Draw
        /// <summary>
        /// Builds the chosen symbol as a path held by the MetaGraphics, fills it and optionally
        /// outlines it. The work happens inside the central 70% of the item.
        /// </summary>
        void DrawEquation(MetaGraphics g, Rectangle r)
        {
            if (r.Width > 1 && r.Height > 1)
            {
                // Leaves a 15% margin on each side, truncated to whole units. A 100x60 item at (0,
                // 0) becomes (15, 9) with size 70x42.
                r = new Rectangle(r.X + (int)(r.Width * 0.15f), r.Y + (int)(r.Height * 0.15f), (int)(r.Width * 0.7f), (int)(r.Height * 0.7f));

                // FillPath and DrawPath take no path argument; they use the path that exists
                // between GraphicsPathCreate and GraphicsPathDispose. All figures must therefore
                // be added after this call and before the fill.
                g.GraphicsPathCreate();

                // Shared by the symbol cases. l and m are offsets for Multiplication and Division,
                // and o is the bar thickness or third of the height used by the other cases.
                float l, m, o;
                switch (EquationShape)
                {
                    case Enums.Item.EquationShape.Addition:
                        // Bar thickness o is one third of the shorter side. Each AddLine supplies
                        // one outer edge of the plus sign, and the joins between consecutive
                        // segments form the remaining edges, giving a twelve-sided outline. For
                        // 70x42, o = 14, so the vertical bar spans x 28 to 42 and the horizontal
                        // bar spans y 14 to 28.
                        o = r.Height < r.Width ? r.Height / 3.0f : r.Width / 3.0f;
                        g.GraphicsPathAddLine(r.X + r.Width * 0.5f - o * 0.5f, r.Y,
                            r.X + r.Width * 0.5f + o * 0.5f, r.Y);
                        g.GraphicsPathAddLine(r.X + r.Width * 0.5f + o * 0.5f, r.Y + r.Height * 0.5f - o * 0.5f,
                            r.X + r.Width, r.Y + r.Height * 0.5f - o * 0.5f);
                        g.GraphicsPathAddLine(r.X + r.Width, r.Y + r.Height * 0.5f + o * 0.5f,
                            r.X + r.Width * 0.5f + o * 0.5f, r.Y + r.Height * 0.5f + o * 0.5f);
                        g.GraphicsPathAddLine(r.X + r.Width * 0.5f + o * 0.5f, r.Y + r.Height,
                            r.X + r.Width * 0.5f - o * 0.5f, r.Y + r.Height);
                        g.GraphicsPathAddLine(r.X + r.Width * 0.5f - o * 0.5f, r.Y + r.Height * 0.5f + o * 0.5f,
                            r.X, r.Y + r.Height * 0.5f + o * 0.5f);
                        g.GraphicsPathAddLine(r.X, r.Y + r.Height * 0.5f - o * 0.5f,
                            r.X + r.Width * 0.5f - o * 0.5f, r.Y + r.Height * 0.5f - o * 0.5f);
                        g.GraphicsPathCloseFigure();
                        break;

                    case Enums.Item.EquationShape.Subtraction:
                        // A single bar across the full width, occupying the middle third of the
                        // height. Two segments and their joins close a rectangle.
                        o = r.Height / 3.0f;
                        g.GraphicsPathAddLine(r.X, r.Y + o,
                            r.X + r.Width, r.Y + o);
                        g.GraphicsPathAddLine(r.X + r.Width, r.Y + o * 2,
                            r.X, r.Y + o * 2);
                        g.GraphicsPathCloseFigure();
                        break;

                    case Enums.Item.EquationShape.Multiplication:
                        // With k as one third of the shorter side, l = k/√2 is the corner cut-off
                        // along each edge, and m = k·√2 is the notch spacing at the centre. The
                        // cut from (r.Width − l, 0) to (r.Width, l) then measures k, so each
                        // diagonal bar is about k thick. For a shorter side of 42, k = 14, l ≈ 9.9
                        // and m ≈ 19.8.
                        l = (r.Height < r.Width ? r.Height / 3.0f : r.Width / 3.0f) / (float)Math.Sqrt(2.0);
                        m = (r.Height < r.Width ? r.Height / 3.0f : r.Width / 3.0f) * (float)Math.Sqrt(2.0);
                        g.GraphicsPathAddLine(r.X + r.Width * 0.5f, r.Y + r.Height * 0.5f - m * 0.5f,
                            r.X + r.Width - l, r.Y);
                        g.GraphicsPathAddLine(r.X + r.Width, r.Y + l,
                            r.X + r.Width * 0.5f + m * 0.5f, r.Y + r.Height * 0.5f);
                        g.GraphicsPathAddLine(r.X + r.Width, r.Y + r.Height - l,
                            r.X + r.Width - l, r.Y + r.Height);
                        g.GraphicsPathAddLine(r.X + r.Width * 0.5f, r.Y + r.Height * 0.5f + m * 0.5f,
                            r.X + l, r.Y + r.Height);
                        g.GraphicsPathAddLine(r.X, r.Y + r.Height - l,
                            r.X + r.Width * 0.5f - m * 0.5f, r.Y + r.Height * 0.5f);
                        g.GraphicsPathAddLine(r.X, r.Y + l,
                            r.X + l, r.Y);
                        g.GraphicsPathCloseFigure();
                        break;

                    case Enums.Item.EquationShape.Division:
                        // The bar fills the middle third of the height. Dots have diameter m, a
                        // third of the height capped at the width, and sit 0.2·l above and below
                        // the bar. For 70x42, l = m = 14, so the top dot spans y −2.8 to 11.2 and
                        // the bottom dot y 30.8 to 44.8, reaching into the 15% margin.
                        l = r.Height / 3.0f;
                        m = Math.Min(r.Height / 3.0f, r.Width);
                        g.GraphicsPathAddLine(r.X, r.Y + l,
                            r.X + r.Width, r.Y + l);
                        g.GraphicsPathAddLine(r.X + r.Width, r.Y + l * 2,
                            r.X, r.Y + l * 2);
                        g.GraphicsPathCloseFigure();
                        // Each dot is a full 360° arc closed as its own figure, so the fill covers
                        // the bar and both dots.
                        g.GraphicsPathAddArc(r.X + r.Width * 0.5f - m * 0.5f, r.Y + l - m - l * 0.2f, m, m, 0, 360);
                        g.GraphicsPathCloseFigure();
                        g.GraphicsPathAddArc(r.X + r.Width * 0.5f - m * 0.5f, r.Y + l * 2 + l * 0.2f, m, m, 0, 360);
                        g.GraphicsPathCloseFigure();
                        break;

                    case Enums.Item.EquationShape.Equality:
                        // Two bars, each o thick (o is one third of the height), with a 0.25·o
                        // margin at top and bottom and a 0.5·o gap between them. For a height of
                        // 42, o = 14, and the bars cover y 3.5 to 17.5 and 24.5 to 38.5.
                        o = r.Height / 3.0f;
                        g.GraphicsPathAddLine(r.X, r.Y + o * 0.25f,
                            r.X + r.Width, r.Y + o * 0.25f);
                        g.GraphicsPathAddLine(r.X + r.Width, r.Y + o * 1.25f,
                            r.X, r.Y + o * 1.25f);
                        g.GraphicsPathCloseFigure();
                        g.GraphicsPathAddLine(r.X, r.Y + o * 1.75f,
                            r.X + r.Width, r.Y + o * 1.75f);
                        g.GraphicsPathAddLine(r.X + r.Width, r.Y + o * 2.75f,
                            r.X, r.Y + o * 2.75f);
                        g.GraphicsPathCloseFigure();
                        break;

                    case Enums.Item.EquationShape.Inequality:
                        // Draws the equality bars with a slash through them, traced as one
                        // outline. The slash's left edge is the line through (cx + o/2, top bar)
                        // and the centre. Along it, x = (y − t) / s, and ±o/2 gives the slash's
                        // right and left sides, where cx and cy are the centre of r.
                        o = r.Height / 3.0f;

                        // Slope and intercept of that line, y = s·x + t. For r at (0, 0) with size
                        // 70x42, o = 14, s = (21 − 3.5) / (35 − 42) = −2.5 and t = 3.5 + 2.5 × 42
                        // = 108.5. At y = 3.5 this gives x = 42, with slash sides at 35 and 49.
                        float s = (r.Y + r.Height * 0.5f - (r.Y + o * 0.25f)) / (r.X + r.Width * 0.5f - (r.X + r.Width * 0.5f + o * 0.5f));
                        float t = r.Y + o * 0.25f - s * (r.X + r.Width * 0.5f + o * 0.5f);
                        float ee, ff;

                        // The top end of the slash, cut diagonally, rises above r by up to o/2. In
                        // the same example, the cut runs from (39.2, −7) to (51.8, −3.5).
                        float ca = r.Y - o * 0.5f;
                        ee = (ca - t) / s - o * 0.5f;
                        float da = r.Y - o * 0.25f;
                        ff = (da - t) / s + o * 0.5f;

                        // The top bar is traced in two pieces: up to cx, which equals the slash's
                        // left side at that height, and again from cx + o, its right side.
                        g.GraphicsPathAddLine(r.X, r.Y + o * 0.25f, r.X + r.Width * 0.5f, r.Y + o * 0.25f);
                        g.GraphicsPathAddLine(ee, ca, ff, da);
                        g.GraphicsPathAddLine(r.X + r.Width * 0.5f + o, r.Y + o * 0.25f, r.X + r.Width, r.Y + o * 0.25f);

                        // Moving down the right-hand side, each bar edge ends where it meets the
                        // slash's right side, at x = (y − t) / s + o/2.
                        ca = r.Y + o * 1.25f;
                        ee = (ca - t) / s + o * 0.5f;
                        g.GraphicsPathAddLine(r.X + r.Width, r.Y + o * 1.25f, ee, r.Y + o * 1.25f);

                        ca = r.Y + o * 1.75f;
                        ee = (ca - t) / s + o * 0.5f;
                        g.GraphicsPathAddLine(ee, r.Y + o * 1.75f, r.X + r.Width, r.Y + o * 1.75f);

                        ca = r.Y + o * 2.75f;
                        ee = (ca - t) / s + o * 0.5f;
                        g.GraphicsPathAddLine(r.X + r.Width, r.Y + o * 2.75f, ee, r.Y + o * 2.75f);

                        // The bottom end of the slash dips up to o/2 below r. In the example it
                        // runs from (30.8, 49) to (18.2, 45.5).
                        ca = r.Y + r.Height + o * 0.5f;
                        ee = (ca - t) / s + o * 0.5f;
                        da = r.Y + r.Height + o * 0.25f;
                        ff = (da - t) / s - o * 0.5f;
                        g.GraphicsPathAddLine(ee, ca, ff, da);

                        // Moving back up the left-hand side, bar edges stop at the slash's left
                        // side, (y − t) / s − o/2. The figure is closed after the last segment.
                        ca = r.Y + o * 2.75f;
                        ee = (ca - t) / s - o * 0.5f;
                        g.GraphicsPathAddLine(ee, r.Y + o * 2.75f, r.X, r.Y + o * 2.75f);

                        ca = r.Y + o * 1.75f;
                        ee = (ca - t) / s - o * 0.5f;
                        g.GraphicsPathAddLine(r.X, r.Y + o * 1.75f, ee, r.Y + o * 1.75f);

                        ca = r.Y + o * 1.25f;
                        ee = (ca - t) / s - o * 0.5f;
                        g.GraphicsPathAddLine(ee, r.Y + o * 1.25f, r.X, r.Y + o * 1.25f);

                        g.GraphicsPathCloseFigure();
                        break;
                }

                // The brush is built for the inner 70% rectangle, so gradients stretch across the
                // symbol rather than the whole item. An EquationShape not listed adds no figures,
                // and the fill covers nothing.
                Brush b = equationColor.Brush(r);
                g.FillPath(b);
                b.Dispose();

                if (EquationBorderStyle != Enums.Item.ShapeBorderStyle.None)
                {
                    // The outline follows the same path, inset so that a thick border stays inside
                    // the filled symbol.
                    Pen p = equationBorderColor.Pen(r);
                    p.Width = equationBorderWidth;
                    switch (EquationBorderStyle)
                    {
                        case Enums.Item.ShapeBorderStyle.Solid: p.DashStyle = DashStyle.Solid; break;
                        case Enums.Item.ShapeBorderStyle.Dash: p.DashStyle = DashStyle.Dash; break;
                        case Enums.Item.ShapeBorderStyle.Dot: p.DashStyle = DashStyle.Dot; break;
                        case Enums.Item.ShapeBorderStyle.DashDot: p.DashStyle = DashStyle.DashDot; break;
                        case Enums.Item.ShapeBorderStyle.DashDotDot: p.DashStyle = DashStyle.DashDotDot; break;
                    }
                    p.Alignment = PenAlignment.Inset;
                    g.DrawPath(p);
                    p.Dispose();
                }

                // Releases the path created at the start. It must come after both FillPath and
                // DrawPath, which use it.
                g.GraphicsPathDispose();
            }
        }

        #endregion
        #endregion

        #endregion
    }
}
