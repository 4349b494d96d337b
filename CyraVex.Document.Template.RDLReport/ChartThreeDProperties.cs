/*
 * Carries a chart area's 3D view settings between a ChartThreeDProperties element and fields.
 * LoadFromXML sets each field from its child element in any order, and Write emits them in one
 * fixed order, with Enabled first and Clustered last. Booleans go out as lowercase text and are
 * read back with Convert.ToBoolean, so they survive a round trip; a non-boolean text throws.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// 3D view settings of a chart area. Numeric settings are kept as strings and written
    /// unchanged, and empty strings are left out.
    /// </summary>
    public class ChartThreeDProperties
    {
        /// <summary>
        /// Write opens the element with this name, and LoadFromXML requires it before reading any
        /// children.
        /// </summary>
        internal static string XmlName = "ChartThreeDProperties";

        bool enabled;
        ProjectionMode projectionMode;
        string perspective;
        string rotation;
        string inclination;
        string depthRatio;
        Shading shading;
        string gapDepth;
        string wallThickness;
        bool clustered;

        public bool Enabled { get { return enabled; } set { enabled = value; } }
        public ProjectionMode ProjectionMode { get { return projectionMode; } set { projectionMode = value; } }
        public string Perspective { get { return perspective; } set { perspective = value; } }
        public string Rotation { get { return rotation; } set { rotation = value; } }
        public string Inclination { get { return inclination; } set { inclination = value; } }
        public string DepthRatio { get { return depthRatio; } set { depthRatio = value; } }
        public Shading Shading { get { return shading; } set { shading = value; } }
        public string GapDepth { get { return gapDepth; } set { gapDepth = value; } }
        public string WallThickness { get { return wallThickness; } set { wallThickness = value; } }
        public bool Clustered { get { return clustered; } set { clustered = value; } }

        /// <summary>
        /// A new instance has Enabled and Clustered false and every string null. Write then gives
        /// Enabled and Clustered as false, and writes each enum only when its zero value differs
        /// from Oblique or None.
        /// </summary>
        public ChartThreeDProperties()
        {
        }

        public ChartThreeDProperties(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            // Enabled and Clustered are always written, even when false, while the enum and string
            // settings are written only when they differ from their defaults.
            writer.WriteElementString("Enabled", enabled.ToString().ToLower());

            // Orthogonal is taken as the default projection and None as the default shading, so
            // neither is written.
            if (projectionMode != ProjectionMode.Oblique)
                writer.WriteElementString("ProjectionMode", projectionMode.ToString());

            // Perspective, Rotation, Inclination and DepthRatio are copied as text, so an
            // expression, or a number with either decimal separator, passes through unchecked.
            if (!string.IsNullOrEmpty(perspective))
                writer.WriteElementString("Perspective", perspective);

            if (!string.IsNullOrEmpty(rotation))
                writer.WriteElementString("Rotation", rotation);

            if (!string.IsNullOrEmpty(inclination))
                writer.WriteElementString("Inclination", inclination);

            if (!string.IsNullOrEmpty(depthRatio))
                writer.WriteElementString("DepthRatio", depthRatio);

            // Shading is skipped when it is None, so an element that held None is dropped on save,
            // and a reload leaves the field at the enum's zero value.
            if (shading != Shading.None)
                writer.WriteElementString("Shading", shading.ToString());

            // GapDepth and WallThickness follow the same rule: a null or empty value writes no
            // element, so an explicit empty element is not kept.
            if (!string.IsNullOrEmpty(gapDepth))
                writer.WriteElementString("GapDepth", gapDepth);

            if (!string.IsNullOrEmpty(wallThickness))
                writer.WriteElementString("WallThickness", wallThickness);

            writer.WriteElementString("Clustered", clustered.ToString().ToLower());

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            // A null node, or one with another name, returns early, so the node constructor can
            // yield an object with every field at its default.
            if (node == null || node.Name != XmlName) return;

            // A setting that appears more than once keeps the value of the last occurrence.
            foreach (XmlNode nodeItem in node.ChildNodes)
            {
                // Enum texts must match a member name exactly, including case, since Enum.Parse is
                // called without ignoring case. Convert.ToBoolean accepts true or false in any
                // case and with surrounding spaces.
                if (nodeItem.Name == "Enabled")
                    enabled = Convert.ToBoolean(nodeItem.InnerText);
                else if (nodeItem.Name == "ProjectionMode")
                    projectionMode = (ProjectionMode)Enum.Parse(typeof(ProjectionMode), nodeItem.InnerText);
                else if (nodeItem.Name == "Perspective")
                    perspective = nodeItem.InnerText;
                else if (nodeItem.Name == "Rotation")
                    rotation = nodeItem.InnerText;
                else if (nodeItem.Name == "Inclination")
                    inclination = nodeItem.InnerText;
                else if (nodeItem.Name == "DepthRatio")
                    depthRatio = nodeItem.InnerText;
                else if (nodeItem.Name == "Shading")
                    shading = (Shading)Enum.Parse(typeof(Shading), nodeItem.InnerText);
                else if (nodeItem.Name == "GapDepth")
                    gapDepth = nodeItem.InnerText;
                else if (nodeItem.Name == "WallThickness")
                    wallThickness = nodeItem.InnerText;
                else if (nodeItem.Name == "Clustered")
                    clustered = Convert.ToBoolean(nodeItem.InnerText);
            }
        }
    }
}
