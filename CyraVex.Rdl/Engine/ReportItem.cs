/*
 * Reads the positioned items of a report definition from XML and draws them into render
 * containers. ReportItems builds each child item through Create, sorts the items top to bottom and
 * then left to right, and works out each item's gap to the nearest items above it and to its left.
 * ParseAttribute handles the properties that all items share and hands the rest to the base class.
 * Table's Render shows the calling order: it calls IsSkipped first and then Place on the element
 * it creates. Place applies geometry, page breaks, toggles, bookmarks, document-map labels and
 * actions in one way for every kind of item.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CyraVex.Rdl.Render;
using CyraVex.Rdl.Runtime;

namespace CyraVex.Rdl.Engine
{
    /// <summary>
    /// A positioned item of the report (text box, rectangle, line, image, list, table, matrix,
    /// chart): geometry, visibility and toggles, bookmark, document-map label and action.
    /// </summary>
    public abstract class ReportItem : ReportElement
    {
        public string Name;
        /// <summary>
        /// A width or height of 0 means the item has no size of its own, and Place fills it from
        /// the enclosing box.
        /// </summary>
        internal int _top, _left, _width, _height;
        /// <summary>Space above (left of) the item to the nearest item above (left of) it.</summary>
        internal int topGap, leftGap;
        /// <summary>
        /// The Hidden condition and the name of the item that toggles it decide together whether
        /// the item is skipped or gets a toggle registered.
        /// </summary>
        Expression hidden;
        string toggleItem;
        Expression bookmark;
        Expression label;
        /// <summary>
        /// When several action children appear, the last one read sets the kind and the target.
        /// </summary>
        ActionElement.ActionLinkEnum actionType;
        Expression actionValue;
        bool pageBreakAtStart, pageBreakAtEnd;

        protected ReportItem(XmlNode node, ReportElement parent) : base(node, parent)
        {
            // Every item is drawn with a style (the defaults when it has none of its own).
            if (_style == null)
                _style = new Style();
        }

        protected override void ParseAttribute(XmlNode attr)
        {
            // Property names are matched in lower case, but the child names inside Visibility and
            // Action are matched exactly.
            switch (attr.Name.ToLower())
            {
                case "name": Name = attr.InnerText; break;
                case "top": _top = SizeConverter.Convert(attr.InnerText); break;
                case "left": _left = SizeConverter.Convert(attr.InnerText); break;
                case "width": _width = SizeConverter.Convert(attr.InnerText); break;
                case "height": _height = SizeConverter.Convert(attr.InnerText); break;
                case "visibility":
                    foreach (XmlNode child in attr.ChildNodes)
                    {
                        if (child.Name == "Hidden") hidden = AddExpression(child);
                        else if (child.Name == "ToggleItem") toggleItem = child.InnerText;
                    }
                    break;
                case "bookmark": bookmark = AddExpression(attr); break;
                case "label": label = AddExpression(attr); break;
                case "pagebreakatstart": pageBreakAtStart = ParseBool(attr); break;
                case "pagebreakatend": pageBreakAtEnd = ParseBool(attr); break;
                case "action":
                    foreach (XmlNode child in attr.ChildNodes)
                    {
                        switch (child.Name)
                        {
                            case "Hyperlink": actionType = ActionElement.ActionLinkEnum.Url; actionValue = AddExpression(child); break;
                            case "BookmarkLink": actionType = ActionElement.ActionLinkEnum.Id; actionValue = AddExpression(child); break;
                            // A drillthrough keeps only the ReportName expression as its target,
                            // and its other children are ignored.
                            case "Drillthrough":
                                actionType = ActionElement.ActionLinkEnum.Action;
                                foreach (XmlNode d in child.ChildNodes)
                                    if (d.Name == "ReportName") actionValue = AddExpression(d);
                                break;
                        }
                    }
                    break;
                default: base.ParseAttribute(attr); break;
            }
        }

        internal abstract void Render(Container box, Context context);

        /// <summary>An item hidden without a toggle is not rendered at all.</summary>
        protected bool IsSkipped(Context context)
        {
            // An item with a toggle is never skipped; Place registers the toggle with the hidden
            // state as its starting state. Only an untoggled Hidden that evaluates true removes
            // the item.
            return toggleItem == null && hidden != null && IsTrue(hidden.Execute(context));
        }

        /// <summary>
        /// Puts the rendered element at the item's place (a size of 0 takes the box's size, as
        /// in table cells) and attaches toggle, bookmark, label and action.
        /// </summary>
        protected void Place(Element element, Container box, Context context)
        {
            element.Top = _top;
            element.Left = _left;
            // Example: an unsized item at left 20 in a box 300 wide gets width 280, so it reaches
            // the box's right edge.
            element.Width = _width > 0 ? _width : box.Width - _left;
            element.Height = _height > 0 ? _height : box.Height - _top;
            element.PageBreakBefore = pageBreakAtStart;
            element.PageBreakAfter = pageBreakAtEnd;
            // A toggle without a Hidden expression starts with the element shown.
            if (toggleItem != null)
                context.AddToggle(toggleItem, element, hidden != null && IsTrue(hidden.Execute(context)));
            // The bookmark value is registered as the element's id, which matches the Id link kind
            // that BookmarkLink actions use. The label goes to the report's bookmarks for the
            // document map.
            if (bookmark != null)
                Report.AddId(Convert.ToString(bookmark.Execute(context)), element);
            if (label != null)
                Report.AddBookmark(Convert.ToString(label.Execute(context)), element);
            if (actionValue != null)
            {
                ActionElement action = new ActionElement(actionType, Convert.ToString(actionValue.Execute(context)));
                // The action flag is set on any element, but the action object itself is attached
                // only to text and image elements.
                element.Flag |= Element.ElementStatusEnum.IsAction;
                if (element is TextElement) ((TextElement)element).Action = action;
                else if (element is ImageElement) ((ImageElement)element).Action = action;
            }
        }

        internal int Bottom
        {
            // This uses the declared height, so an unsized item reports its top as its bottom.
            get { return _top + _height; }
        }
    }

    /// <summary>A report item over a data set: list, table, matrix or chart.</summary>
    public abstract class DataRegion : ReportItem
    {
        protected DataRegion(XmlNode node, ReportElement parent) : base(node, parent)
        {
        }
    }

    /// <summary>The items of a body, header, footer, rectangle, list or cell.</summary>
    public class ReportItems : List<ReportItem>
    {
        /// <summary>
        /// Children that Create does not know, such as comments or unknown element names, are
        /// dropped.
        /// </summary>
        internal ReportItems(XmlNode node, ReportElement parent)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                ReportItem item = Create(child, parent);
                if (item != null)
                    Add(item);
            }
            // Rendered from the top down, so pages split in reading order.
            Sort((a, b) => a._top != b._top ? a._top.CompareTo(b._top) : a._left.CompareTo(b._left));
            foreach (ReportItem item in this)
            {
                // Each gap starts as the distance to the container's top or left edge. It then
                // shrinks to the distance from the nearest item that lies wholly above or wholly
                // to the left. Example: an item at top 100, with another item at top 20 and height
                // 50, gets topGap min(100, 30) = 30. Every pair of items is compared, so the cost
                // grows with the square of the item count.
                item.topGap = item._top;
                item.leftGap = item._left;
                foreach (ReportItem other in this)
                {
                    if (other == item) continue;
                    if (other._top + other._height <= item._top)
                        item.topGap = Math.Min(item.topGap, item._top - other._top - other._height);
                    if (other._left + other._width <= item._left)
                        item.leftGap = Math.Min(item.leftGap, item._left - other._left - other._width);
                }
            }
        }

        static ReportItem Create(XmlNode node, ReportElement parent)
        {
            switch (node.Name)
            {
                case "Textbox": return new TextBox(node, parent);
                case "Line": return new Line(node, parent);
                case "Rectangle": return new RectangleItem(node, parent);
                case "Image": return new Image(node, parent);
                case "List": return new ListRegion(node, parent);
                // Table, Matrix and Chart live in namespaces with the same names as the classes,
                // which is why the names are qualified.
                case "Table": return new Table.Table(node, parent);
                case "Matrix": return new Matrix.Matrix(node, parent);
                case "Chart": return new Chart.Chart(node, parent);
                default: return null;
            }
        }

        internal void Render(Container box, Context context)
        {
            // Items are drawn in the sorted order, from top to bottom.
            foreach (ReportItem item in this)
                item.Render(box, context);
        }
    }
}
