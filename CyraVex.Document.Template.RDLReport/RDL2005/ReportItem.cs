/*
 * Reads and writes the layout, identity and display settings that every report item shares, as one
 * element of an XML report definition. LoadFromXML fills the fields from an element's children,
 * and Write emits them back in a fixed order. Position and size units are parsed and formatted
 * with the invariant culture, so their text reads back the same on any machine. CreateFromXML
 * picks the item type from the element name. Visibility is created by the constructor, and Style
 * comes from the StyleItem base.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    /// <summary>
    /// Base class for positioned report items. Write emits the Name attribute and the shared child
    /// elements; each subclass wraps them in its own start element.
    /// </summary>
    public abstract class ReportItem : StyleItem
    {
        private string name;
        /// <summary>
        /// Stays null until an Action child is loaded or a value is assigned; while it is null,
        /// Write writes no Action element.
        /// </summary>
        private Action action;
        private CyraVex.Designer.Controls.Unit.Unit top;
        private CyraVex.Designer.Controls.Unit.Unit left;
        private CyraVex.Designer.Controls.Unit.Unit height;
        /// <summary>
        /// Width starts as Unit.Empty. Top, Left and Height keep the Unit default, and all four are
        /// always written.
        /// </summary>
        private CyraVex.Designer.Controls.Unit.Unit width = CyraVex.Designer.Controls.Unit.Unit.Empty;
        /// <summary>
        /// Written on every call to Write, so an item that never sets it writes a ZIndex of 0.
        /// </summary>
        private int zIndex;
        /// <summary>
        /// Replaced by a new Visibility object for each Visibility child element read.
        /// </summary>
        private Visibility visibility;
        /// <summary>
        /// ToolTip, Label, RepeatWith and Bookmark are written only when non-empty, so an empty
        /// element that is read back as "" is left out on the next write.
        /// </summary>
        private string toolTip;
        private string label;
        private string repeatWith;
        private string bookmark;

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public Action Action
        {
            get
            {
                return this.action;
            }
            set
            {
                this.action = value;
            }
        }

        public CyraVex.Designer.Controls.Unit.Unit Top
        {
            get
            {
                return this.top;
            }
            set
            {
                this.top = value;
            }
        }

        public CyraVex.Designer.Controls.Unit.Unit Left
        {
            get
            {
                return this.left;
            }
            set
            {
                this.left = value;
            }
        }

        public CyraVex.Designer.Controls.Unit.Unit Height
        {
            get
            {
                return this.height;
            }
            set
            {
                this.height = value;
            }
        }

        public CyraVex.Designer.Controls.Unit.Unit Width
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

        public int ZIndex
        {
            get
            {
                return this.zIndex;
            }
            set
            {
                this.zIndex = value;
            }
        }

        public Visibility Visibility
        {
            get
            {
                return this.visibility;
            }
            set
            {
                this.visibility = value;
            }
        }

        public string ToolTip
        {
            get
            {
                return this.toolTip;
            }
            set
            {
                this.toolTip = value;
            }
        }

        public string Label
        {
            get
            {
                return this.label;
            }
            set
            {
                this.label = value;
            }
        }

        public string RepeatWith
        {
            get
            {
                return this.repeatWith;
            }
            set
            {
                this.repeatWith = value;
            }
        }
        
        public string Bookmark
        {
            get
            {
                return this.bookmark;
            }
            set
            {
                this.bookmark = value;
            }
        }

        /// <summary>
        /// Creates Visibility up front because Write calls Visibility.Write without a null check.
        /// </summary>
        public ReportItem()
        {
            this.Visibility = new Visibility();
        }

        /// <summary>
        /// Chains to the parameterless constructor so Visibility exists before the name is stored.
        /// </summary>
        public ReportItem(string name)
            : this()
        {
            this.name = name;
        }

        /// <summary>
        /// Must be called right after the subclass writes its start element, because the Name
        /// attribute has to come before any child element.
        /// </summary>
        public virtual void Write(XmlWriter writer)
        {
            writer.WriteAttributeString("Name", this.Name);
            // Action comes straight after the Name attribute and before RepeatWith and the four
            // units; this order is the element order in the output.
            if (this.action != null)
                this.action.Write(writer);
            if (!string.IsNullOrEmpty(this.RepeatWith))
                writer.WriteElementString("RepeatWith", this.RepeatWith);
            // Units are formatted with the invariant culture, so decimal separators survive a
            // round trip on any machine locale.
            writer.WriteElementString("Top", this.Top.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteElementString("Left", this.Left.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteElementString("Height", this.Height.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteElementString("Width", this.Width.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
            // Uses the plain int ToString, unlike the units above, which pass the invariant
            // culture.
            writer.WriteElementString("ZIndex", this.ZIndex.ToString());
            // Written between ZIndex and Bookmark, so Visibility keeps that place on each write.
            this.Visibility.Write(writer);
            if (!string.IsNullOrEmpty(this.Bookmark))
                writer.WriteElementString("Bookmark", this.Bookmark);
            if (!string.IsNullOrEmpty(this.ToolTip))
                writer.WriteElementString("ToolTip", this.ToolTip);
            if (!string.IsNullOrEmpty(this.Label))
                writer.WriteElementString("Label", this.Label);
            // Style is written last and only when set; the early return skips nothing after it.
            if (this.Style == null)
                return;
            this.Style.Write(writer);
        }

        /// <summary>
        /// Merges the element's children into the current values. An absent element keeps what is
        /// already set, an unknown element is ignored, and a repeated element overwrites the
        /// earlier one because the loop keeps assigning.
        /// </summary>
        public virtual void LoadFromXML(XmlNode node)
        {
            // Throws if the Name attribute is missing. Subclasses call this only after they have
            // checked the element name.
            this.Name = node.Attributes["Name"].Value;
            // Only direct children are visited; nested elements are left to the objects built from
            // them, such as Action and Visibility.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // The names are compared exactly, case included, so a child named "top" matches no
                // branch and is skipped.
                if (childNode.Name == "Action")
                    this.action = new Action(childNode);
                else if (childNode.Name == "RepeatWith")
                    this.RepeatWith = childNode.InnerText;
                else if (childNode.Name == "Top")
                    this.Top = CyraVex.Designer.Controls.Unit.Unit.Parse(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                else if (childNode.Name == "Left")
                    this.Left = CyraVex.Designer.Controls.Unit.Unit.Parse(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                else if (childNode.Name == "Height")
                    this.Height = CyraVex.Designer.Controls.Unit.Unit.Parse(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                else if (childNode.Name == "Width")
                    this.Width = CyraVex.Designer.Controls.Unit.Unit.Parse(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                else if (childNode.Name == "ZIndex")
                {
                    // An empty ZIndex element leaves the current value, but non-numeric text makes
                    // Convert throw.
                    if (!string.IsNullOrEmpty(childNode.InnerText))
                        this.ZIndex = Convert.ToInt32(childNode.InnerText);
                }
                else if (childNode.Name == "Bookmark")
                    this.Bookmark = childNode.InnerText;
                else if (childNode.Name == "Visibility")
                    this.Visibility = new Visibility(childNode);
                else if (childNode.Name == "ToolTip")
                    this.ToolTip = childNode.InnerText;
                else if (childNode.Name == "Label")
                    this.Label = childNode.InnerText;
                else if (childNode.Name == "Style")
                    this.Style.LoadFromXML(childNode);
            }
        }

        /// <summary>
        /// Maps an element name to a report item type. Unknown names, including "Subreport", return
        /// null and are dropped by the caller.
        /// </summary>
        public static ReportItem CreateFromXML(XmlNode node)
        {
            // A null node returns null before any name check, so callers can pass the result of a
            // lookup that may not have found anything.
            if (node == null)
                return null;
            // Example: a node named "Textbox" returns new Textbox(node), and a node named
            // "textbox" falls through every test and returns null, because the == comparisons are
            // case-sensitive.
            if (node.Name == "Textbox")
                return new Textbox(node);
            if (node.Name == "Line")
                return new Line(node);
            if (node.Name == "Table")
                return new Table(node);
            if (node.Name == "Image")
                return new Image(node);
            if (node.Name == "List")
                return new List(node);
            if (node.Name == "Matrix")
                return new Matrix(node);
            if (node.Name == "Chart")
                return new Chart(node);
            if (node.Name == "Rectangle")
                return new Rectangle(node);
            else
                return null;
        }

        /// <summary>
        /// The base version adds nothing to dict. An item that holds no child report items can
        /// leave it as it is.
        /// </summary>
        public virtual void AddChildReportItems(MultiValuesDictionary dict)
        {
        }
    }
}
