/*
 * Carries a strip line's settings between a ChartStripLine element and plain fields. The XmlNode
 * constructor calls LoadFromXML, which fills fields from whichever known children are present, and
 * Write emits them back while skipping defaults. Style and ActionInfo are nested objects that read
 * and write their own elements. Each of the three IntervalType fields pairs with the string beside
 * it, so Interval, IntervalOffset and StripWidth each carry a separate unit type.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// Band or line drawn across a chart axis at set intervals. Interval, offset and width are kept
    /// as strings and written unparsed, so expression text passes through unchanged.
    /// </summary>
    public class ChartStripLine
    {
        /// <summary>
        /// Write opens the element with this name, and LoadFromXML rejects any node that has a
        /// different name.
        /// </summary>
        internal static string XmlName = "ChartStripLine";

        Style style;
        string title;
        TextOrientation textOrientation;
        ActionInfo actionInfo;
        string toolTip;
        string interval;
        IntervalType intervalType;
        string intervalOffset;
        IntervalType intervalOffsetType;
        string stripWidth;
        IntervalType stripWidthType;

        public Style Style 
        { 
            get { return style; } 
            set { style = value; } 
        }

        public string Title
        { 
            get { return title; } 
            set { title = value; } 
        }

        public TextOrientation TextOrientation 
        { 
            get { return textOrientation; } 
            set { textOrientation = value; } 
        }
        
        public ActionInfo ActionInfo 
        { 
            get { return actionInfo; } 
            set { actionInfo = value; } 
        }
        
        public string ToolTip 
        { 
            get { return toolTip; } 
            set { toolTip = value; } 
        }

        public string Interval 
        { 
            get { return interval; } 
            set { interval = value; } 
        }

        public IntervalType IntervalType 
        { 
            get { return intervalType; } 
            set { intervalType = value; } 
        }

        public string IntervalOffset 
        { 
            get { return intervalOffset; } 
            set { intervalOffset = value; } 
        }

        public IntervalType IntervalOffsetType 
        { 
            get { return intervalOffsetType; } 
            set { intervalOffsetType = value; } 
        }

        public string StripWidth 
        { 
            get { return stripWidth; } 
            set { stripWidth = value; } 
        }

        public IntervalType StripWidthType 
        { 
            get { return stripWidthType; } 
            set { stripWidthType = value; } 
        }

        /// <summary>
        /// A new instance has every string and nested object null and every enum at its zero value.
        /// Write then leaves out the strings and nested objects, and also leaves out each enum
        /// whose zero value is Auto.
        /// </summary>
        public ChartStripLine()
        {
        }

        public ChartStripLine(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            if (style != null)
                style.Write(writer, version);

            // Empty or null strings count as not set and are left out; an element that held an
            // empty string is dropped on save.
            if (!string.IsNullOrEmpty(title))
                writer.WriteElementString("Title", title);

            // Auto orientation is not written, so an element that held TextOrientation Auto comes
            // back without it after a save.
            if (textOrientation != TextOrientation.Auto)
                writer.WriteElementString("TextOrientation", textOrientation.ToString());

            // ToolTip is written after ActionInfo, in the same order LoadFromXML reads it.
            if (actionInfo != null)
                actionInfo.Write(writer, version);

            // ToolTip text is written as given, and XmlWriter escapes markup characters such as <
            // and & in it.
            if (!string.IsNullOrEmpty(toolTip))
                writer.WriteElementString("ToolTip", toolTip);

            // Interval is written whenever it has text, whether or not IntervalType follows, so an
            // interval of Auto type keeps only its value.
            if (!string.IsNullOrEmpty(interval))
                writer.WriteElementString("Interval", interval);

            // Auto is treated as the default for all three interval types, and only other values
            // are written.
            if (intervalType != IntervalType.Auto)
                writer.WriteElementString("IntervalType", intervalType.ToString());

            if (!string.IsNullOrEmpty(intervalOffset))
                writer.WriteElementString("IntervalOffset", intervalOffset);

            if (intervalOffsetType != IntervalType.Auto)
                writer.WriteElementString("IntervalOffsetType", intervalOffsetType.ToString());

            // StripWidth and StripWidthType are checked separately, so an empty width with a
            // non-Auto StripWidthType writes the type element alone.
            if (!string.IsNullOrEmpty(stripWidth))
                writer.WriteElementString("StripWidth", stripWidth);

            if (stripWidthType != IntervalType.Auto)
                writer.WriteElementString("StripWidthType", stripWidthType.ToString());

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            // A node with another name returns before any field is touched, so values set earlier
            // by the caller are kept.
            if (node == null || node.Name != XmlName) return;

            foreach (XmlNode nodeItem in node.ChildNodes)
            {
                // Children are matched by exact, case-sensitive name. An unknown enum text in
                // TextOrientation or in any of the three type elements throws from Enum.Parse and
                // stops loading partway, which leaves the fields already read set.
                if (nodeItem.Name == "Style")
                    style = new Style(nodeItem);
                else if (nodeItem.Name == "Title")
                    title = nodeItem.InnerText;
                else if (nodeItem.Name == "TextOrientation")
                    textOrientation = (TextOrientation)Enum.Parse(typeof(TextOrientation), nodeItem.InnerText);
                else if (nodeItem.Name == "ActionInfo")
                    actionInfo = new ActionInfo(nodeItem);
                else if (nodeItem.Name == "ToolTip")
                    toolTip = nodeItem.InnerText;
                else if (nodeItem.Name == "Interval")
                    interval = nodeItem.InnerText;
                else if (nodeItem.Name == "IntervalType")
                    intervalType = (IntervalType)Enum.Parse(typeof(IntervalType), nodeItem.InnerText);
                else if (nodeItem.Name == "IntervalOffset")
                    intervalOffset = nodeItem.InnerText;
                else if (nodeItem.Name == "IntervalOffsetType")
                    intervalOffsetType = (IntervalType)Enum.Parse(typeof(IntervalType), nodeItem.InnerText);
                else if (nodeItem.Name == "StripWidth")
                    stripWidth = nodeItem.InnerText;
                else if (nodeItem.Name == "StripWidthType")
                    stripWidthType = (IntervalType)Enum.Parse(typeof(IntervalType), nodeItem.InnerText);
            }
        }
    }
}
