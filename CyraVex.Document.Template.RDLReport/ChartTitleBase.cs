/*
 * Holds the content shared by chart title elements: the Name attribute plus caption, visibility,
 * style, docking, placement, tooltip, action and text orientation. A derived class such as
 * ChartTitle opens its own element, calls the base Write to fill it, and then closes it. On load,
 * the derived class checks the element name before calling the base LoadFromXML. Nested Style,
 * ChartElementPosition and ActionInfo objects read and write their own elements.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// Shared content of chart titles and no-data messages. Write emits only the attribute and the
    /// children, so a derived class must open and close the element around it.
    /// </summary>
    public class ChartTitleBase
    {
        /// <summary>
        /// name is the only value stored as an attribute; every other field maps to a child
        /// element.
        /// </summary>
        string name;
        string caption;
        bool hidden;
        Style style;
        ChartTitlePosition position;
        string dockToChartArea;
        bool dockOutsideChartArea;
        /// <summary>
        /// DockOffset, like DockToChartArea, is kept as raw text and written only when it is
        /// non-empty.
        /// </summary>
        string dockOffset;
        ChartElementPosition chartElementPosition;
        string toolTip;
        ActionInfo actionInfo;
        TextOrientation textOrientation;

        public string Name { get { return name; } set { name = value; } }
        public string Caption { get { return caption; } set { caption = value; } }
        public bool Hidden { get { return hidden; } set { hidden = value; } }
        public Style Style { get { return style; } set { style = value; } }
        public ChartTitlePosition Position { get { return position; } set { position = value; } }
        public string DockToChartArea { get { return dockToChartArea; } set { dockToChartArea = value; } }
        public bool DockOutsideChartArea { get { return dockOutsideChartArea; } set { dockOutsideChartArea = value; } }
        public string DockOffset { get { return dockOffset; } set { dockOffset = value; } }
        public ChartElementPosition ChartElementPosition { get { return chartElementPosition; } set { chartElementPosition = value; } }
        public string ToolTip { get { return toolTip; } set { toolTip = value; } }
        public ActionInfo ActionInfo { get { return actionInfo; } set { actionInfo = value; } }
        public TextOrientation TextOrientation { get { return textOrientation; } set { textOrientation = value; } }

        /// <summary>
        /// The Name attribute must come first, since XmlWriter allows attributes only before any
        /// child content is written.
        /// </summary>
        public virtual void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // A null name is passed straight to WriteAttributeString, which writes an empty Name
            // attribute, so a reload reads an empty string rather than null.
            writer.WriteAttributeString("Name", name);

            // Caption is always written, even when null; Header counts as the default position and
            // is left out.
            writer.WriteElementString("Caption", caption);

            // Hidden and DockOutsideChartArea are written even when false, and they are lowercased
            // so that Convert.ToBoolean reads them back.
            writer.WriteElementString("Hidden", hidden.ToString().ToLower());

            if (style != null)
                style.Write(writer, version);

            // TopCenter is the position that is left out. A title loaded without a Position
            // element keeps the enum's zero value instead, which matches TopCenter only if
            // TopCenter is that zero value.
            if (position != ChartTitlePosition.TopCenter)
                writer.WriteElementString("Position", position.ToString());

            if (!string.IsNullOrEmpty(dockToChartArea))
                writer.WriteElementString("DockToChartArea", dockToChartArea);

            writer.WriteElementString("DockOutsideChartArea", dockOutsideChartArea.ToString().ToLower());

            if (!string.IsNullOrEmpty(dockOffset))
                writer.WriteElementString("DockOffset", dockOffset);

            if (chartElementPosition != null)
                chartElementPosition.Write(writer, version);

            // In this element ToolTip comes before ActionInfo; LoadFromXML accepts the two in
            // either order.
            if (!string.IsNullOrEmpty(toolTip))
                writer.WriteElementString("ToolTip", toolTip);

            if (actionInfo != null)
                actionInfo.Write(writer, version);

            // Auto orientation is left out, and so is any null or empty string setting; a reload
            // into a new instance turns those back into null.
            if (textOrientation != TextOrientation.Auto)
                writer.WriteElementString("TextOrientation", textOrientation.ToString());
        }

        public virtual void LoadFromXML(XmlNode node)
        {
            // Only null is checked here; derived classes check the element name. A missing Name
            // attribute throws.
            if (node == null) return;

            // Because this runs before the loop, a title whose Name attribute is missing loads
            // none of its children.
            name = node.Attributes["Name"].InnerText;

            foreach (XmlNode nodeItem in node.ChildNodes)
            {
                // A child that appears twice overwrites the earlier value, and Style,
                // ChartElementPosition and ActionInfo are replaced with new objects rather than
                // merged.
                if (nodeItem.Name == "Caption")
                    caption = nodeItem.InnerText;
                else if (nodeItem.Name == "Hidden")
                    hidden = Convert.ToBoolean(nodeItem.InnerText);
                else if (nodeItem.Name == "Style")
                    style = new Style(nodeItem);
                else if (nodeItem.Name == "Position")
                    position = (ChartTitlePosition)Enum.Parse(typeof(ChartTitlePosition), nodeItem.InnerText);
                else if (nodeItem.Name == "DockToChartArea")
                    dockToChartArea = nodeItem.InnerText;
                else if (nodeItem.Name == "DockOutsideChartArea")
                    dockOutsideChartArea = Convert.ToBoolean(nodeItem.InnerText);
                else if (nodeItem.Name == "DockOffset")
                    dockOffset = nodeItem.InnerText;
                else if (nodeItem.Name == ChartElementPosition.XmlName)
                    ChartElementPosition = new ChartElementPosition(nodeItem);
                else if (nodeItem.Name == "ToolTip")
                    toolTip = nodeItem.InnerText;
                else if (nodeItem.Name == "ActionInfo")
                    actionInfo = new ActionInfo(nodeItem);
                else if (nodeItem.Name == "TextOrientation")
                    textOrientation = (TextOrientation)Enum.Parse(typeof(TextOrientation), nodeItem.InnerText);
            }
        }
    }
}
