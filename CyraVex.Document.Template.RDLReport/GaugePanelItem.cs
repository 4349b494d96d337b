using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// Common base for items placed on the gauge panel. It holds the Name attribute, position,
    /// size, visibility, tooltip, action and parent reference.
    /// </summary>
    public class GaugePanelItem
    {
        public static string GaugePanelItemXmlName = "GaugePanelItem";
        #region <Name>
        private string name;
        /// <summary>
        /// Gets or sets the name of the gauge control.
        /// </summary>
        public string Name
        {
            get{return name;}
            set { name = value; }
        }
        #endregion

        #region <Top>
        private string top;
        /// <summary>
        /// Gets or sets the position of the top edge of the gauge control.
        /// </summary>
        public string Top
        {
            get{return top;}
            set { top = value; }
        }
        #endregion
        #region <Left>
        private string left;
        /// <summary>
        /// Gets or sets the position of the left edge of the gauge control.
        /// </summary>
        public string Left
        {
            get{return left;}
            set { left = value; }
        }
        #endregion
        #region <Height>
        private string height;
        /// <summary>
        /// Gets or sets the height of the gauge control.
        /// </summary>
        public string Height
        {
            get{return height;}
            set { height = value; }
        }
        #endregion
        #region <Width>
        private string width;
        /// <summary>
        /// Gets or sets the width of the gauge control.
        /// </summary>
        public string Width
        {
            get{return width;}
            set { width = value; }
        }
        #endregion

        #region <ZIndex>
        private string zIndex;
        /// <summary>
        /// Gets or sets the z-order of the gauge control.
        /// </summary>
        public string ZIndex
        {
            get { return zIndex; }
            set { zIndex = value; }
        }
        #endregion

        #region <Hidden>
        private bool hidden;
        /// <summary>
        /// Gets or sets whether the control is hidden.
        /// </summary>
        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; }
        }
        #endregion

        #region <ToolTip>
        private string toolTip;
        /// <summary>
        /// Gets or sets the text of the ToolTip for the gauge control.
        /// </summary>
        public string ToolTip
        {
            get { return toolTip; }
            set { toolTip = value; }
        }
        #endregion

        #region <ActionInfo>
        private ActionInfo actionInfo;
        /// <summary>
        /// Gets or sets the action defined for the gauge control.
        /// </summary>
        public ActionInfo ActionInfo
        {
            get { return actionInfo; }
            set { actionInfo = value; }
        }
        #endregion

        #region <ParentItem>
        private string parentItem;
        /// <summary>
        /// Gets or sets the name of the gauge panel item that contains this gauge panel item.
        /// </summary>
        public string ParentItem
        {
            get { return parentItem; }
            set { parentItem = value; }
        }
        #endregion

        #region <write & Load>

        /// <summary>
        /// Must run before any child element is written, since the Name attribute has to come first
        /// on the element. Callers start the element and then call this directly.
        /// </summary>
        protected virtual void WriteProperties(XmlWriter writer,RDLVersion.Version version)
        {
            // Always written, even when name is null.
            writer.WriteAttributeString("Name",name);

            if(!string.IsNullOrEmpty(top))
            {
                writer.WriteElementString("Top",top);
            }

            if(!string.IsNullOrEmpty(left))
            {
                writer.WriteElementString("Left", left);
            }

            if(!string.IsNullOrEmpty(height))
            {
                writer.WriteElementString("Height",height);
            }

            if(!string.IsNullOrEmpty(width))
            {
                writer.WriteElementString("Width",width);
            }

            if(!string.IsNullOrEmpty(zIndex))
            {
                writer.WriteElementString("ZIndex",zIndex);
            }

            // Hidden is always written, as lower-case "true" or "false".
            writer.WriteElementString("Hidden",hidden.ToString().ToLower());

            if(!string.IsNullOrEmpty(toolTip))
            {
                writer.WriteElementString("ToolTip",toolTip);
            }

            if(actionInfo != null)
            {
                actionInfo.Write(writer, version);
            }

            if(!string.IsNullOrEmpty(parentItem))
            {
                writer.WriteElementString("ParentItem",parentItem);
            }
        }
        /// <summary>
        /// Throws a NullReferenceException when the node has no Name attribute. Other values are
        /// kept as raw text, apart from Hidden and ActionInfo.
        /// </summary>
        protected virtual void LoadProperties(XmlNode node)
        {
            name = node.Attributes["Name"].InnerText;
            // child nodes
            foreach(XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "Top":
                        top = childNode.InnerText;
                        break;
                    case "Left":
                        left = childNode.InnerText;
                        break;
                    case "Height":
                        height = childNode.InnerText;
                        break;
                    case "Width":
                        width = childNode.InnerText;
                        break;
                    case "ZIndex":
                        zIndex = childNode.InnerText;
                        break;
                    case "Hidden":
                        // Throws when Hidden is not a boolean string.
                        hidden = System.Convert.ToBoolean(childNode.InnerText);
                        break;
                    case "ToolTip":
                        toolTip = childNode.InnerText;
                        break;
                    case "ActionInfo":
                        actionInfo = new ActionInfo(childNode);
                        break;
                    case "ParentItem":
                        parentItem = childNode.InnerText;
                        break;
                }
            }
        }
        /// <summary>
        /// Subclasses override this to write their own element name around WriteProperties.
        /// </summary>
        public virtual void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(GaugePanelItemXmlName);

            WriteProperties(writer, version);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Ignores a node that is null or not named GaugePanelItem; subclasses override the name
        /// check.
        /// </summary>
        public virtual void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != GaugePanelItemXmlName)
                return;

            LoadProperties(node);
        }
        #endregion
    }
}
