/*
 * Holds a report item's border width for a default and four sides, with a flag per side marking
 * sides that have their own width. A side's flag is raised only when its width is non-empty and
 * above zero, both through the setters and when loading. Write and GetBorderWidth go by those
 * flags. Values are parsed and written with the invariant culture so the text round-trips across
 * locales.
 */
using System.Xml;
using CyraVex.Designer.Controls.Unit;
using System.Globalization;


namespace CyraVex.Document.Template.RDLReport
{
    public class BorderWidth
    {
        internal const string XmlName = "BorderWidth";

        /// <summary>
        /// One point by default, and always written as the Default child.
        /// </summary>
        private Unit defaultWidth = new Unit(1, Unit.UnitType.Point);
        /// <summary>
        /// Flags decide whether a side is written and whether GetBorderWidth uses it; an unflagged
        /// side's stored Unit is ignored.
        /// </summary>
        private bool leftSet;
        private Unit left;
        private bool rightSet;
        private Unit right;
        private bool topSet;
        private Unit top;
        private bool bottomSet;
        private Unit bottom;

        public Unit Default
        {
            get { return defaultWidth; }
            set { defaultWidth = value; }
        }
        public Unit Left
        {
            get { return left; }
            // Only a non-empty, positive width flags the side. E.g. 0pt or an empty Unit leaves it
            // unflagged, so the side inherits Default.
            set { left = value; leftSet = (!value.IsEmpty && value.Value > 0); }
        }
        public Unit Right
        {
            get { return right; }
            set { right = value; rightSet = (!value.IsEmpty && value.Value > 0); }
        }
        public Unit Top
        {
            get { return top; }
            set { top = value; topSet = (!value.IsEmpty && value.Value > 0); }
        }
        public Unit Bottom
        {
            get { return bottom; }
            set { bottom = value; bottomSet = (!value.IsEmpty && value.Value > 0); }
        }
        /// <summary>
        /// True while no side has a positive width of its own. Read-only, unlike the UseDefault on
        /// BorderStyle.
        /// </summary>
        public bool UseDefault
        {
            get 
            { 
                return !leftSet && !rightSet && !topSet && !bottomSet; 
            }
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }
            // A null or wrongly named node causes no change. Empty children are skipped, and
            // absent ones keep their values.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "Default" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    this.Default = Unit.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                }
                else if (childNode.Name == "Left" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    // Goes through the setter, so a loaded 0pt stays unflagged and is not written
                    // back, unlike a loaded BorderStyle side.
                    this.Left = Unit.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                }
                else if (childNode.Name == "Right" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    this.Right = Unit.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                }
                else if (childNode.Name == "Top" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    this.Top = Unit.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                }
                else if (childNode.Name == "Bottom" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    this.Bottom = Unit.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                }
            }
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            writer.WriteElementString("Default", Default.ToStringType(CultureInfo.InvariantCulture)); //width must have a default value
            if (leftSet)
            {
                writer.WriteElementString("Left", Left.ToStringType(CultureInfo.InvariantCulture));
            }
            if (rightSet)
            {
                writer.WriteElementString("Right", Right.ToStringType(CultureInfo.InvariantCulture));
            }
            if (topSet)
            {
                writer.WriteElementString("Top", Top.ToStringType(CultureInfo.InvariantCulture));
            }
            if (bottomSet)
            {
                writer.WriteElementString("Bottom", Bottom.ToStringType(CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }

        public Unit GetBorderWidth(LocationEnum location)
        {
            // Falls back to Default unless the requested side is flagged. E.g. with a Default of
            // 1pt and a Left of 2pt, Left gives 2pt and Top gives 1pt.
            Unit width = this.Default;
            if (location == LocationEnum.Left)
            {
                if (leftSet)
                {
                    width = this.Left;
                }
            }
            else if (location == LocationEnum.Top)
            {
                if (topSet)
                {
                    width = this.Top;
                }
            }
            else if (location == LocationEnum.Right)
            {
                if (rightSet)
                {
                    width = this.Right;
                }
            }
            else if (location == LocationEnum.Bottom)
            {
                if (bottomSet)
                {
                    width = this.Bottom;
                }
            }
            return width;
        }
    }
}
