/*
 * Border gives access to one side, or the default, of three per-side objects it shares:
 * BorderColor, BorderStyle and BorderWidth. The Color, Style and Width properties pick the member
 * of each object that matches borderType. Reading and writing through a Border therefore changes
 * those shared objects. A null object gives a fixed fallback on read and ignores writes. Write and
 * LoadFromXML move that one side to and from a single element whose name the caller supplies, so
 * one class covers each edge.
 */
using System;
using System.Xml;
using System.Drawing;
using CyraVex.Designer.Controls.Unit;
using System.Globalization;

namespace CyraVex.Document.Template.RDLReport
{
    public class Border 
    {
        /// <summary>
        /// Selects which member of the shared objects a Border reads and writes; Default maps to
        /// each object's Default member.
        /// </summary>
        public enum BorderType {Default, Top, Bottom, Left, Right };

        /// <summary>
        /// Set only by the constructor, so a Border stays bound to one side for its lifetime.
        /// </summary>
        private BorderType borderType;

        /// <summary>
        /// These fields are public and hold references. Other code holding the same object sees
        /// changes made through this Border, and assigning a new object to a field rebinds only
        /// this Border.
        /// </summary>
        public BorderColor borderColor;
        public BorderStyle borderStyle;
        public BorderWidth borderWidth;

        public ReportColor Color
        {
            get
            {
                // Reads the raw side value, not BorderColor.GetBorderColor, so an unset side gives
                // its own empty color rather than falling back to Default.
                if (borderColor != null)
                {
                    switch (borderType)
                    {
                        case BorderType.Default:
                            return borderColor.Default;
                        case BorderType.Top:
                            return borderColor.Top;
                        case BorderType.Bottom:
                            return borderColor.Bottom;
                        case BorderType.Left:
                            return borderColor.Left;
                        case BorderType.Right:
                            return borderColor.Right;
 
                    }
                }
                // With no BorderColor attached the result is an empty color, which Write treats as
                // having no color.
                return new ReportColor(System.Drawing.Color.Empty);
            }
            set
            {
                // Without a BorderColor the assignment is silently dropped, so LoadFromXML loads
                // nothing into a missing object.
                if (borderColor != null)
                {
                    switch (borderType)
                    {
                        case BorderType.Default:
                            borderColor.Default = value;
                            break;
                        case BorderType.Top:
                            borderColor.Top = value;
                            break;
                        case BorderType.Bottom:
                            borderColor.Bottom = value;
                            break;
                        case BorderType.Left:
                            borderColor.Left = value;
                            break;
                        case BorderType.Right:
                            borderColor.Right = value;
                            break;
                    }
                }
            }
        }
        public BorderStyleEnum Style
        {
            get
            {
                // Like Color, this is a raw read: the stored side value is returned whether or not
                // BorderStyle has that side's flag set.
                if (borderStyle != null)
                {
                    switch (borderType)
                    {
                        case BorderType.Default:
                            return borderStyle.Default;
                        case BorderType.Top:
                            return borderStyle.Top;
                        case BorderType.Bottom:
                            return borderStyle.Bottom;
                        case BorderType.Left:
                            return borderStyle.Left;
                        case BorderType.Right:
                            return borderStyle.Right;

                    }
                }
                // Returned when no BorderStyle is attached.
                return BorderStyleEnum.Default;
            }
            // Assigning None to a side here clears that side's flag in BorderStyle, so BorderStyle
            // no longer writes it.
            set
            {
                if (borderStyle != null)
                {
                    switch (borderType)
                    {
                        case BorderType.Default:
                            borderStyle.Default = value;
                            break;
                        case BorderType.Top:
                            borderStyle.Top = value;
                            break;
                        case BorderType.Bottom:
                            borderStyle.Bottom = value;
                            break;
                        case BorderType.Left:
                            borderStyle.Left = value;
                            break;
                        case BorderType.Right:
                            borderStyle.Right = value;
                            break;
                    }
                }
            }
        }
        public Unit Width
        {
            get
            {
                if (borderWidth != null)
                {
                    switch (borderType)
                    {
                        case BorderType.Default:
                            return borderWidth.Default;
                        case BorderType.Top:
                            return borderWidth.Top;
                        case BorderType.Bottom:
                            return borderWidth.Bottom;
                        case BorderType.Left:
                            return borderWidth.Left;
                        case BorderType.Right:
                            return borderWidth.Right;

                    }                    
                }
                // Fallback is a Unit built from 1 alone, used when no BorderWidth is attached.
                return new Unit(1);
            }
            set
            {
                // BorderWidth's side setters leave a side unflagged for a zero or empty width, so
                // that side falls back to Default there.
                if (borderWidth != null)
                {
                    switch (borderType)
                    {
                        case BorderType.Default:
                            borderWidth.Default = value;
                            break;
                        case BorderType.Top:
                            borderWidth.Top = value;
                            break;
                        case BorderType.Bottom:
                            borderWidth.Bottom = value;
                            break;
                        case BorderType.Left:
                            borderWidth.Left = value;
                            break;
                        case BorderType.Right:
                            borderWidth.Right = value;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The three objects are stored as references, not copied. Any of them may be null, and the
        /// matching property then uses its fallback.
        /// </summary>
        public Border(BorderColor borderColor, BorderWidth borderWidth, BorderStyle borderStyle, BorderType borderType)
        {
            this.borderColor = borderColor;
            this.borderStyle = borderStyle;
            this.borderWidth = borderWidth;
            this.borderType = borderType;
        }



		public void Write(XmlWriter writer, string XmlName, RDLVersion.Version version)
		{
			// Each flag decides one child element. An empty color is left out, and so is a width
			// that is empty or not above zero; e.g. a 0pt width writes no Width element.
			bool hasColor = !this.Color.IsEmpty;
			bool hasStyle = !this.Color.IsEmpty && this.Style != BorderStyleEnum.None;
			bool hasWidth = !this.Width.IsEmpty && this.Width.Value > 0;
			
			// The element is written only if at least one child will be; otherwise nothing
			// appears, not even an empty element.
			if (hasColor || hasStyle || hasWidth)//include border
			{
				writer.WriteStartElement(XmlName);

				if (hasColor)
					writer.WriteElementString("Color", this.Color.GetReportColorName());
				if (hasStyle)
					writer.WriteElementString("Style", this.Style.ToString());
				if (hasWidth)
					writer.WriteElementString("Width", this.Width.ToStringType(CultureInfo.InvariantCulture));

				writer.WriteEndElement();
			}
		}

        public void LoadFromXML(XmlNode node, string XmlName)
        {
            // The caller passes the expected element name; a mismatch or a null node leaves the
            // shared objects unchanged.
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "Color" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    // Text that is not #RRGGBB or a known color name keeps Silver as its design
                    // color.
                    this.Color = new ReportColor(childNode.InnerText, System.Drawing.Color.Silver);
                }
                else if (childNode.Name == "Style" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    // Enum.Parse throws on an unknown style name, stopping the load with earlier
                    // children already applied.
                    this.Style = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), childNode.InnerText);
                }
                else if (childNode.Name == "Width" && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    // Stored through Width, so a zero width leaves the side unflagged in
                    // BorderWidth.
                    this.Width = Unit.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                }
            }
        }
    }
}
