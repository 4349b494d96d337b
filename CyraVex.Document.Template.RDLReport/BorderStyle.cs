/*
 * Holds a report item's border style for a default and four sides, with a flag per side recording
 * whether that side has its own style. The setters raise a side's flag only for a style other than
 * None, while LoadFromXML raises it for any loaded side. Write and GetBorderStyle both go by the
 * flags rather than the stored values. Border objects read and write an instance through the side
 * properties.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class BorderStyle
    {
        internal const string XmlName = "BorderStyle";
        internal const BorderStyleEnum DEFAULT_STYLE = BorderStyleEnum.None;

        /// <summary>
        /// Backs Default and starts at BorderStyleEnum's zero value; it needs no flag because
        /// Default is always written.
        /// </summary>
        private BorderStyleEnum defaultColor;
        /// <summary>
        /// Each flag marks its side as having its own style; a side value without its flag is
        /// ignored by Write and GetBorderStyle.
        /// </summary>
        private bool leftSet;
        private BorderStyleEnum left;
        private bool rightSet;
        private BorderStyleEnum right;
        private bool topSet;
        private BorderStyleEnum top;
        private bool bottomSet;
        private BorderStyleEnum bottom;

        public BorderStyleEnum Default
        {
            get { return defaultColor; }
            set { defaultColor = value; }
        }
        public BorderStyleEnum Left
        {
            get { return left; }
            // Assigning None clears the flag, so the side falls back to Default; any other style
            // raises the flag.
            set { left = value; leftSet = (left != BorderStyleEnum.None); }
        }
        public BorderStyleEnum Right
        {
            get { return right; }
            set { right = value; rightSet = (right != BorderStyleEnum.None); }
        }
        public BorderStyleEnum Top
        {
            get { return top; }
            set { top = value; topSet = (top != BorderStyleEnum.None); }
        }
        public BorderStyleEnum Bottom
        {
            get { return bottom; }
            set { bottom = value; bottomSet = (bottom != BorderStyleEnum.None); }
        }
        /// <summary>
        /// True while no side is flagged, so only Default applies.
        /// </summary>
        public bool UseDefault
        {
            get { return !leftSet && !rightSet && !topSet && !bottomSet; }
            // Assigning true clears every side flag and value; assigning false does nothing.
            set
            {
                if (value)
                {
                    leftSet = rightSet = topSet = bottomSet = false;
                    bottom = left = right = top = BorderStyleEnum.None;
                }         
            }
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }
            // A null or wrongly named node causes no change. Empty children are skipped, and
            // absent ones keep their values. Enum.Parse is case-sensitive and throws
            // ArgumentException on an unknown name.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "Default" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    this.Default = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), childNode.InnerText);
                }
                else if (childNode.Name == "Left" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    this.Left = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), childNode.InnerText);
                    // The flag is raised after the setter runs, so a loaded None stays flagged.
                    // GetBorderStyle then returns None for that side instead of Default, and Write
                    // writes it back.
                    leftSet = true;
                }
                else if (childNode.Name == "Right" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    this.Right = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), childNode.InnerText);
                    rightSet = true;
                }
                else if (childNode.Name == "Top" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    this.Top = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), childNode.InnerText);
                    topSet = true;
                }
                else if (childNode.Name == "Bottom" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    this.Bottom = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), childNode.InnerText);
                    bottomSet = true;
                }
            }
        }

        /// <summary>
        /// A side is written only when its flag is set, so a side set to None through its property
        /// is never written and reads back as Default; a loaded side keeps its flag.
        /// </summary>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            writer.WriteElementString("Default", Default.ToString()); //style must have a default value
            if (leftSet)
            {
                writer.WriteElementString("Left", Left.ToString());
            }
            if (rightSet)
            {
                writer.WriteElementString("Right", Right.ToString());
            }
            if (topSet)
            {
                writer.WriteElementString("Top", Top.ToString());
            }
            if (bottomSet)
            {
                writer.WriteElementString("Bottom", Bottom.ToString());
            }
            writer.WriteEndElement();
        }

        public BorderStyleEnum GetBorderStyle(LocationEnum location)
        {
            // Starts from Default and uses a side only if its flag is set. A loaded Top of None
            // gives None, while a Top assigned None through the property gives Default.
            BorderStyleEnum style = this.Default;
            if (location == LocationEnum.Left)
            {
                if (leftSet)
                {
                    style = this.Left;
                }
            }
            else if (location == LocationEnum.Top)
            {
                if (topSet)
                {
                    style = this.Top;
                }
            }
            else if (location == LocationEnum.Right)
            {
                if (rightSet)
                {
                    style = this.Right;
                }
            }
            else if (location == LocationEnum.Bottom)
            {
                if (bottomSet)
                {
                    style = this.Bottom;
                }
            }
            return style;
        }
    }
}
