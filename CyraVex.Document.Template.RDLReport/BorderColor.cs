/*
 * Holds a report item's border color for a default and for each of four sides, and moves it to and
 * from an RDL BorderColor element. A side counts as unset while its ReportColor is empty.
 * GetBorderColor resolves an unset side by falling back to Default, so Write emits only the sides
 * that have their own color. Border objects read and write the same instance through its
 * properties.
 */
using System.Xml;
using System.Drawing;

namespace CyraVex.Document.Template.RDLReport
{
    public class BorderColor
    {
        internal const string XmlName = "BorderColor";

        /// <summary>
        /// Black by default, so a fresh object always writes a Default color; the sides start
        /// empty, which means they inherit it.
        /// </summary>
        private ReportColor defaultColor = new ReportColor(Color.Black);
        private ReportColor left = new ReportColor(Color.Empty);
        private ReportColor right = new ReportColor(Color.Empty);
        private ReportColor top = new ReportColor(Color.Empty);
        private ReportColor bottom = new ReportColor(Color.Empty);

        public ReportColor Default
        {
            get { return defaultColor; }
            set { defaultColor = value; }
        }
        public ReportColor Left
        {
            get { return left; }
            set { left = value; }
        }
        public ReportColor Right
        {
            get { return right; }
            set { right = value; }
        }
        public ReportColor Top
        {
            get { return top; }
            set { top = value; }
        }
        public ReportColor Bottom
        {
            get { return bottom; }
            set { bottom = value; }
        }

        /// <summary>
        /// Hidden from property grids. True when no side has its own color, e.g. for a fresh object
        /// or one loaded with only Default.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool UseDefault 
        {
            get
            {
                return  Left.IsEmpty && Right.IsEmpty && Top.IsEmpty && Bottom.IsEmpty;
            }
        }

        public BorderColor()
        {
        }
        /// <summary>
        /// this() runs first, so the sides are still empty and only Default differs from a fresh
        /// object.
        /// </summary>
        public BorderColor(Color defaultColor):this()
        {
            this.defaultColor = new ReportColor(defaultColor);
        }
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            // Default is always written, even when it is the starting Black.
            writer.WriteElementString("Default", Default.GetReportColorName());
            if (!Left.IsEmpty)
            {
                writer.WriteElementString("Left", Left.GetReportColorName());
            }
            if (!Right.IsEmpty)
            {
                writer.WriteElementString("Right", Right.GetReportColorName());
            }
            if (!Top.IsEmpty)
            {
                writer.WriteElementString("Top", Top.GetReportColorName());
            }
            if (!Bottom.IsEmpty)
            {
                writer.WriteElementString("Bottom", Bottom.GetReportColorName());
            }
            writer.WriteEndElement();
        }
        public void LoadFromXML(XmlNode node)
        {
            // A null or wrongly named node causes no change. Children that are not present keep
            // their current colors, and empty children are skipped rather than clearing a side.
            if (node == null || node.Name != XmlName)
            {
                return;
            }
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "Default" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    // Silver is kept as the design color for text that is neither #RRGGBB nor a
                    // known color name.
                    this.Default = new ReportColor(childNode.InnerText, Color.Silver);
                }
                else if (childNode.Name == "Left" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    this.Left = new ReportColor(childNode.InnerText, Color.Silver);
                }
                else if (childNode.Name == "Right" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    this.Right = new ReportColor(childNode.InnerText, Color.Silver);
                }
                else if (childNode.Name == "Top" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    this.Top = new ReportColor(childNode.InnerText, Color.Silver);
                }
                else if (childNode.Name == "Bottom" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    this.Bottom = new ReportColor(childNode.InnerText, Color.Silver);
                }
            }
        }

        public ReportColor GetBorderColor(LocationEnum location)
        {
            // Starts from Default and replaces it only when the requested side has a non-empty
            // color. E.g. an empty Left with a Black Default gives Black, and any location other
            // than the four sides gives Default.
            ReportColor color = this.Default;
            if (location == LocationEnum.Left)
            {
                if (!this.Left.IsEmpty)
                {
                    color = this.Left;
                }
            }
            else if (location == LocationEnum.Top)
            {
                if (!this.Top.IsEmpty)
                {
                    color = this.Top;
                }
            }
            else if (location == LocationEnum.Right)
            {
                if (!this.Right.IsEmpty)
                {
                    color = this.Right;
                }
            }
            else if (location == LocationEnum.Bottom)
            {
                if (!this.Bottom.IsEmpty)
                {
                    color = this.Bottom;
                }
            }

            return color;
        }
    }
}
