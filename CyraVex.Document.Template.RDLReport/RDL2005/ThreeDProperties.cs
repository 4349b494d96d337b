/*
 * Holds the three-dimensional display settings of a chart and reads and writes them as a
 * ThreeDProperties element. A new instance is disabled unless built with true, uses Cube as its
 * drawing style, and takes zero or the enum default for every other setting. LoadFromXML
 * overwrites only the settings whose child elements have text, so missing elements keep those
 * defaults. Write always emits all nine settings in a fixed order, so a written element loads back
 * to the same values.
 */
using System;

using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class ThreeDProperties
    {
        internal const string XmlName = "ThreeDProperties";
        private bool enabled;
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }
        private ProjectionModeEnum projectionMode;
        public ProjectionModeEnum ProjectionMode
        {
            get { return projectionMode; }
            set { projectionMode = value; }
        }
        private int perspective;
        public int Perspective
        {
            get { return perspective; }
            set { perspective = value; }
        }
        private int rotation;
        public int Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
        private int inclination;
        public int Inclination
        {
            get { return inclination; }
            set { inclination = value; }
        }
        private ShadingEnum shading;
        public ShadingEnum Shading
        {
            get { return shading; }
            set { shading = value; }
        }
        private int wallThickness;
        public int WallThickness
        {
            get { return wallThickness; }
            set { wallThickness = value; }
        }
        /// <summary>
        /// Cube is the only setting with a non-default starting value, and it applies until a
        /// DrawingStyle element sets another one.
        /// </summary>
        private DrawingStyleEnum drawingStyle = DrawingStyleEnum.Cube;
        public DrawingStyleEnum DrawingStyle
        {
            get { return drawingStyle; }
            set { drawingStyle = value; }
        }
        private bool clustered;
        public bool Clustered
        {
            get { return clustered; }
            set { clustered = value; }
        }

        #region Constructor
        public ThreeDProperties(bool enabled)
        {
            this.enabled = enabled;
        }

        /// <summary>
        /// Starts disabled with the other defaults, then applies whatever the node contains.
        /// </summary>
        public ThreeDProperties(XmlNode node)
            : this(false)
        {
            LoadFromXML(node);
        }

        #endregion

        #region Method

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            // Booleans are lower-cased to "true" or "false" and enums are written by member name,
            // the forms that Convert.ToBoolean and Enum.Parse read back in LoadFromXML.
            writer.WriteElementString("Enabled", this.enabled.ToString().ToLower());
            writer.WriteElementString("ProjectionMode", this.ProjectionMode.ToString());
            writer.WriteElementString("Perspective", this.Perspective.ToString());
            writer.WriteElementString("Rotation", this.Rotation.ToString());
            writer.WriteElementString("Inclination", this.Inclination.ToString());
            writer.WriteElementString("Shading", this.Shading.ToString());
            writer.WriteElementString("WallThickness", this.WallThickness.ToString());
            writer.WriteElementString("DrawingStyle", this.DrawingStyle.ToString());
            writer.WriteElementString("Clustered", this.Clustered.ToString().ToLower());
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;
            foreach (XmlNode subnode in node.ChildNodes)
            {
                // Empty children are skipped before the name checks, so an empty element never
                // reaches a parser and leaves its setting unchanged.
                if (string.IsNullOrEmpty(subnode.InnerText))
                    continue;
                if (subnode.Name == "Enabled")
                {
                    // Convert.ToBoolean accepts "true" or "false" in any case and throws
                    // FormatException on any other text; Clustered is read the same way.
                    this.Enabled = Convert.ToBoolean(subnode.InnerText);
                }
                else if (subnode.Name == "ProjectionMode")
                {
                    // Enum.Parse needs an exact member name here and throws ArgumentException for
                    // an unknown one. Shading and DrawingStyle follow the same rule.
                    this.ProjectionMode = (ProjectionModeEnum)Enum.Parse(typeof(ProjectionModeEnum), subnode.InnerText);
                }
                else if (subnode.Name == "Perspective")
                {
                    // Convert.ToInt32 throws FormatException on non-numeric text and
                    // OverflowException for values outside the Int32 range. Rotation, Inclination
                    // and WallThickness are read the same way.
                    this.Perspective = Convert.ToInt32(subnode.InnerText);
                }
                else if (subnode.Name == "Rotation")
                {
                    this.Rotation = Convert.ToInt32(subnode.InnerText);
                }
                else if (subnode.Name == "Inclination")
                {
                    this.Inclination = Convert.ToInt32(subnode.InnerText);
                }
                else if (subnode.Name == "Shading")
                {
                    this.Shading = (ShadingEnum)Enum.Parse(typeof(ShadingEnum), subnode.InnerText);
                }
                else if (subnode.Name == "WallThickness")
                {
                    this.WallThickness = Convert.ToInt32(subnode.InnerText);
                }
                else if (subnode.Name == "DrawingStyle")
                {
                    this.DrawingStyle = (DrawingStyleEnum)Enum.Parse(typeof(DrawingStyleEnum), subnode.InnerText);
                }
                else if (subnode.Name == "Clustered")
                {
                    this.Clustered = Convert.ToBoolean(subnode.InnerText);
                }
            }
        }

        #endregion
    }
}
