/*
 * Holds the cap settings that RadialPointer nests inside its element, along with their PointerCap
 * XML form. Write emits optional Style and CapImage children, then always writes the three
 * booleans and CapStyle, then Width when it is non-empty. LoadFromXML, which the node constructor
 * calls, accepts only a PointerCap element. It reads children in any order, and the last duplicate
 * wins. Unlike pointers, the cap carries no Name attribute.
 */
using System;
using System.Xml;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
    public class PointerCap
    {
        private Style style;
        private CapImage capImage;
        private Boolean onTop;
        private Boolean reflection;
        private CapStyle capStyle;
        private Boolean hidden;
        /// <summary>
        /// Width is kept as raw text and written only when non-empty.
        /// </summary>
        private string width;

        #region Property
        public Style Style
        {
            get { return this.style; }
            set { this.style = value; }
        }
        public CapImage CapImage
        {
            get { return this.capImage; }
            set { this.capImage = value; }
        }
        public Boolean OnTop
        {
            get
            {
                return this.onTop;
            }
            set
            {
                this.onTop = value;
            }
        }
        public Boolean Reflection
        {
            get
            {
                return this.reflection;
            }
            set
            {
                this.reflection = value;
            }
        }
        public CapStyle CapStyle
        {
            get { return this.capStyle; }
            set { this.capStyle = value; }
        }
        public Boolean Hidden
        {
            get
            {
                return this.hidden;
            }
            set
            {
                this.hidden = value;
            }
        }
        public string Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }
        #endregion

        #region Write/Load XML

        /// <summary>
        /// RadialPointer also uses this name to recognise the cap child while loading.
        /// </summary>
        public static string XmlName = "PointerCap";

        public PointerCap() { }
        public PointerCap(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            if (this.style != null) this.style.Write(writer, version);
            if (this.capImage != null) this.capImage.Write(writer, version);
            // Booleans are lower-cased to "true" or "false", the form Convert.ToBoolean accepts in
            // LoadFromXML.
            writer.WriteElementString("OnTop", this.onTop.ToString().ToLower());
            writer.WriteElementString("Reflection", this.reflection.ToString().ToLower());
            // CapStyle is written by enum member name and parsed back with Enum.Parse.
            writer.WriteElementString("CapStyle", this.capStyle.ToString());
            writer.WriteElementString("Hidden", this.hidden.ToString().ToLower());
            if (!string.IsNullOrEmpty(this.width))
            {
                writer.WriteElementString("Width", this.width);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            // A null or differently named node leaves the object at its defaults.
            if (node == null || node.Name != XmlName)
                return;
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "Style")
                {
                    this.style = new Style(n);
                }
                else if (n.Name == CapImage.XmlName)
                {
                    this.capImage = new CapImage(n);
                }
                else if (n.Name == "OnTop")
                {
                    this.onTop = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "Reflection")
                {
                    this.reflection = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "CapStyle")
                {
                    // Throws ArgumentException for a name that is not a CapStyle member. Fields
                    // read earlier keep their new values.
                    this.capStyle = (CapStyle)Enum.Parse(typeof(CapStyle), n.InnerText);
                }
                else if (n.Name == "Hidden")
                {
                    this.hidden = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "Width")
                {
                    this.width = n.InnerText;
                }
            }
        }
        #endregion
    }
}
