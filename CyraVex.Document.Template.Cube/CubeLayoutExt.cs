/*
 * Represents one saved cube layout with its display settings, and reads and writes it as a
 * CubeLayoutExt XML element. The settings are stored as attributes. The layout body is kept as an
 * opaque string of inner XML, which FromXml captures with ReadInnerXml and ToXml emits unchanged
 * with WriteRaw. Clone copies the fields into a new instance.
 */
using System;
using System.Xml;
using System.Drawing.Design;

using CyraVex.Objects;
using CyraVex.DataEngine;
using CyraVex.Types;
using CyraVex.Resources;
using CyraVex.Types.Attribute;
using System.ComponentModel.Design;
using CyraVex.Types.Data;
using CyraVex.Document.Template.Cube.TypeEditors;
using CyraVex.Types.Util;
using System.ComponentModel.Design.Serialization;

namespace CyraVex.Document.Template.Cube
{
    public class CubeLayoutExt : ICloneable
    {
        /// <summary>
        /// FromXml assigns name and comment straight from GetAttribute, so a missing attribute
        /// leaves them null rather than empty.
        /// </summary>
        private string name = string.Empty;
        private string comment = string.Empty;
        /// <summary>
        /// Raw inner markup of the CubeLayout element. It is written back unescaped, so it must
        /// remain a well-formed XML fragment for the saved output to parse.
        /// </summary>
        private string cubeLayout = string.Empty;

        private int viewType = 0;

        private bool locked = false;

        /// <summary>
        /// -1 is both the initial value and the fallback FromXml passes to XmlUtil.ToInt32 for a
        /// missing attribute.
        /// </summary>
        private int columnExpandLevel = -1;
        private int rowExpandLevel = -1;

        private int filter = 0;

        /// <summary>
        /// Set only from the Default attribute in FromXml. ToXml writes no Default attribute and
        /// Clone does not copy this field, so the flag does not survive a save or a clone.
        /// </summary>
        internal bool defaultDepreciated = false;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        public string CubeLayout
        {
            get { return cubeLayout; }
            set { cubeLayout = value; }
        }

        public int ViewType
        {
            get { return viewType; }
            set { viewType = value; }
        }

        public bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }

        public int Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        public int ColumnExpandLevel
        {
            get { return columnExpandLevel; }
            set { columnExpandLevel = value; }
        }

        public int RowExpandLevel
        {
            get { return rowExpandLevel; }
            set { rowExpandLevel = value; }
        }

        public void FromXml(XmlReader xml)
        {
            // If the reader is not already on a CubeLayoutExt element, it skips forward to the
            // next one; if none follows, ReadToFollowing leaves the reader at end of input and the
            // attribute reads return null.
            if (xml.Name != "CubeLayoutExt")
                xml.ReadToFollowing("CubeLayoutExt");

            this.name = xml.GetAttribute("Name");
            this.defaultDepreciated = XmlUtil.ToBool(xml.GetAttribute("Default"), false);
            this.comment = xml.GetAttribute("Comment");
            this.viewType = XmlUtil.ToInt32(xml.GetAttribute("ViewType"), 0);
            this.locked = XmlUtil.ToBool(xml.GetAttribute("Locked"), false);
            this.columnExpandLevel = XmlUtil.ToInt32(xml.GetAttribute("ColumnExpandLevel"), -1);
            this.rowExpandLevel = XmlUtil.ToInt32(xml.GetAttribute("RowExpandLevel"), -1);
            this.filter = XmlUtil.ToInt32(xml.GetAttribute("Filter"), 0);

            // ReadToFollowing finds the next CubeLayout element anywhere ahead, not only inside
            // this element; ReadInnerXml then returns its inner markup and moves the reader past
            // it.
            xml.ReadToFollowing("CubeLayout");
            cubeLayout = xml.ReadInnerXml();
        }

        public void ToXml(XmlWriter xml)
        {
            xml.WriteStartElement("CubeLayoutExt");

            xml.WriteAttributeString("Name", name);
            xml.WriteAttributeString("Comment", comment);
            xml.WriteAttributeString("ViewType", viewType.ToString());
            // bool.ToString writes True or False.
            xml.WriteAttributeString("Locked", locked.ToString());
            xml.WriteAttributeString("ColumnExpandLevel", columnExpandLevel.ToString());
            xml.WriteAttributeString("RowExpandLevel", rowExpandLevel.ToString());
            xml.WriteAttributeString("Filter", filter.ToString());

            xml.WriteStartElement("CubeLayout");
            xml.WriteRaw(cubeLayout);
            xml.WriteEndElement();

            xml.WriteEndElement();
        }

        public object Clone()
        {
            CubeLayoutExt clone = new CubeLayoutExt();

            clone.name = this.name;
            clone.comment = this.comment;
            clone.cubeLayout = this.cubeLayout;
            clone.viewType = this.viewType;
            clone.locked = this.locked;
            clone.columnExpandLevel = this.columnExpandLevel;
            clone.rowExpandLevel = this.rowExpandLevel;
            clone.filter = this.filter;

            return clone;
        }
    }
}
