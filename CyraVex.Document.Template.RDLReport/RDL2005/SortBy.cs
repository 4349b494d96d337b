/*
 * Holds one sort key, made of an expression and a direction, and moves it to and from a "SortBy"
 * XML element. The node constructor first sets the defaults, then lets LoadFromXML overwrite only
 * the children present in the node.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    /// <summary>
    /// One sort key. It defaults to a null expression and Ascending order when the XML omits them.
    /// </summary>
    public class SortBy
    {
        internal const string XmlName = "SortBy";
        private string sortExpression;
        private DirectionEnum direction;

        public string SortExpression
        {
            get
            {
                return this.sortExpression;
            }
            set
            {
                this.sortExpression = value;
            }
        }

        public DirectionEnum Direction
        {
            get
            {
                return this.direction;
            }
            set
            {
                this.direction = value;
            }
        }

        public SortBy()
            : this(null, DirectionEnum.Ascending)
        {
        }

        public SortBy(XmlNode node)
            : this(null, DirectionEnum.Ascending)
        {
            this.LoadFromXML(node);
        }

        public SortBy(string expression, DirectionEnum _direction)
        {
            this.sortExpression = expression;
            this.direction = _direction;
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(SortBy.XmlName);
            // A null expression is written as an empty SortExpression element, not left out.
            writer.WriteElementString("SortExpression", this.SortExpression);
            // Direction is written as the enum member's name, which is the text LoadFromXML parses
            // back.
            writer.WriteElementString("Direction", this.Direction.ToString());
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            // A null node or a node of another name leaves the current values in place.
            if (node == null || node.Name != SortBy.XmlName)
                return;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // Enum.Parse here is case sensitive and throws on text that names no member, so an
                // unknown direction ends the load; a later child with the same name overwrites an
                // earlier one.
                if (childNode.Name == "SortExpression")
                    this.SortExpression = childNode.InnerText;
                else if (childNode.Name == "Direction")
                    this.Direction = (DirectionEnum)Enum.Parse(typeof(DirectionEnum), childNode.InnerText);
            }
        }
    }
}
