/*
 * Models an object selection context as XML. ContextGroupCollection holds ContextGroup entries
 * keyed by group name, and each group holds an ObjectIdCollection of ids keyed by their id string.
 * Writing produces an "ObjContext" element only when the collection is non-empty; it contains one
 * "Dimension" element per group, carrying Group and NegativeSelection attributes and one "Id"
 * child per object id. Reading runs the other way, with each level reading forward to a closing
 * tag: the collection stops at the "ObjContext" end and the id collection stops at the "Dimension"
 * end, which also finishes the group. The Clone methods build new collections and new ObjectId
 * instances instead of sharing them.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using CyraVex.Types.Data;

namespace CyraVex.Document.Template.Portfolio
{

	/// <summary>
	/// One named group of object ids; ContextGroupCollection uses the Group value as the key for
	/// each entry.
	/// </summary>
	public sealed class ContextGroup : IXmlSerializable
    {

        /// <summary>
        /// XML 元素标识
        /// </summary>
        /// <remarks>
        /// ObjContext/Dimension。
        /// </remarks>
        internal const string XML_ELEM_GROUPCTX = "Dimension";

        /// <summary>
        /// 维度名称属性标识
        /// </summary>
        private const string XML_ATTR_GROUP = "Group";

        /// <summary>
        /// 否选取集合属性标识
        /// </summary>
        private const string XML_ATTR_NEGATIVE_SELECTION = "NegativeSelection";

        /// <summary>
        /// 组对象集合
        /// </summary>
        private ObjectIdCollection objects;

        /// <summary>
		/// 组名称
		/// </summary>
		private string group = null;
        /// <summary>
		/// 否选取标识
		/// </summary>
		private bool negativeSelection = false;

        #region Property

        /// <summary>
        /// 取得或设置组对象集合
        /// </summary>
        public ObjectIdCollection Objects
        {
            get
            {
                return this.objects;
            }
            set
            {
                this.objects = value;
            }
        }

        public string Group
        {
            get
            {
                return this.group;
            }
            set
            {
                this.group = value;
            }

        }

        public bool NegativeSelection
        {
            get { return this.negativeSelection; }
            set { this.negativeSelection = value; }

        }

        #endregion

        #region Public Method

        /// <summary>
        /// Sets an empty group name and a new empty id collection, because ReadXml, WriteXml and
        /// Clone all use this.objects directly.
        /// </summary>
        public ContextGroup()
            : this(string.Empty)
        {
        }

        internal ContextGroup(string groupId)
        {
            this.group = groupId;
            this.objects = new ObjectIdCollection();
        }

        /// <summary>
		/// 复制当前实例
		/// </summary>	
		/// <returns>当前实例的副本</returns>
		public ContextGroup Clone()
		{
			// The id collection is copied through ObjectIdCollection.Clone, so adding or removing
			// ids on the copy leaves the original untouched.
			return new ContextGroup()
            {
                Group = this.Group,
                NegativeSelection = this.NegativeSelection,
                Objects = this.Objects.Clone()
			};
		}

        /// <summary>
        /// Returns null when the group was read from XML that has attributes but no Group
        /// attribute, since GetAttribute returns null for a missing attribute.
        /// </summary>
        public override string ToString()
        {
            return this.group;
        }

        #region IXmlSerializable 成员

        /// <summary>
        /// 取得对象使用的早期架构
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException(nameof(xml));
            }

            // A self-closing "Dimension" element is skipped entirely, so its attributes are not
            // read. WriteXml always writes a full end tag, so output from this class never takes
            // that path.
            if (!xml.IsEmptyElement)
            {
                if (xml.HasAttributes)
                {
                    this.group = xml.GetAttribute(XML_ATTR_GROUP);
                    string negativeSelectionStr = xml.GetAttribute(XML_ATTR_NEGATIVE_SELECTION);
                    // Reset first so that a missing or empty attribute means false.
                    // Convert.ToBoolean accepts the "True"/"False" text written by WriteXml
                    // regardless of case, and throws FormatException on other text.
                    this.negativeSelection = false;
                    if (!string.IsNullOrEmpty(negativeSelectionStr))
                    {
                        this.negativeSelection = Convert.ToBoolean(negativeSelectionStr);
                    }
                }
                // Leaves the reader on the closing "Dimension" tag, so the loop in
                // ContextGroupCollection.ReadXml continues from there with the next group.
                this.objects.ReadXml(xml);

            }
        }

        public void WriteXml(XmlWriter xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException(nameof(xml));
            }

            xml.WriteStartElement(XML_ELEM_GROUPCTX);
            xml.WriteAttributeString(XML_ATTR_GROUP, this.group);
            xml.WriteAttributeString(XML_ATTR_NEGATIVE_SELECTION, this.negativeSelection.ToString());
            // A group with no ids is still written as an open and close "Dimension" pair with its
            // attributes.
            if (this.objects.Count > 0)
            {
                this.objects.WriteXml(xml);
            }
            xml.WriteFullEndElement();
        }

        #endregion

        #endregion

    }


    /// <summary>
    /// 上下文选择集合
    /// </summary>
    public sealed class ContextGroupCollection : KeyedCollection<string, ContextGroup>, IXmlSerializable
    {
        /// <summary>
        /// Because the group name is the key, adding a second group with the same name throws
        /// ArgumentException, including during ReadXml.
        /// </summary>
        protected override string GetKeyForItem(ContextGroup item)
        {
            return item.Group;
        }

        #region Public Method

        /// <summary>
        /// 克隆当前实例
        /// </summary>
        /// <returns>当前实例的拷贝副本</returns>
        public ContextGroupCollection Clone()
        {
            ContextGroupCollection clonedCollection = new ContextGroupCollection();
            foreach (ContextGroup ctx in this.Items)
            {
                clonedCollection.Add(ctx.Clone());

            }
            return clonedCollection;
        }

        #region IXmlSerializable 成员

        /// <summary>
        /// 取得对象使用的早期架构
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Expects the reader on the "ObjContext" start tag. It clears existing groups first,
        /// passes over elements other than "Dimension", and stops at the "ObjContext" end tag or at
        /// the end of input.
        /// </summary>
        public void ReadXml(XmlReader xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException(nameof(xml));
            }

            this.ClearItems();
            if (!xml.IsEmptyElement)
            {
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.Element && xml.Name == ContextGroup.XML_ELEM_GROUPCTX)
                    {
                        ContextGroup group = new ContextGroup();
                        group.ReadXml(xml);
                        this.Add(group);
                    }
                    else if (xml.NodeType == XmlNodeType.EndElement && xml.Name == "ObjContext")
                    {
                        break;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException(nameof(xml));
            }

            // An empty collection writes nothing at all, not even an empty "ObjContext" element.
            if (this.Count > 0)
            {
                xml.WriteStartElement("ObjContext");
                foreach (ContextGroup ctx in this.Items)
                {
                    ctx.WriteXml(xml);
                }
                xml.WriteFullEndElement();
            }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Ids are keyed by their Id string, so each id can appear only once in a group; a repeat
    /// throws ArgumentException on Add.
    /// </summary>
    public sealed class ObjectIdCollection : KeyedCollection<string, ObjectId>, IXmlSerializable
    {
        /// <summary>
        ///  对象标识
        /// </summary>
        private const string XML_ELEM_OBJECTID = "Id";

        protected override string GetKeyForItem(ObjectId item)
        {
            return item.Id;
        }

        #region Public Method

        #region IXmlSerializable 成员

        /// <summary>
        /// Every text node up to the closing "Dimension" tag becomes an id through ObjectId's
        /// explicit conversion from string. The names of the surrounding elements are not checked.
        /// </summary>
        public void ReadXml(XmlReader xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException(nameof(xml));
            }

            this.ClearItems();
            while (xml.Read())
            {
                if (xml.NodeType == XmlNodeType.Text)
                {
                    this.Add((ObjectId)xml.Value);
                }
                else if (xml.NodeType == XmlNodeType.EndElement && xml.Name == ContextGroup.XML_ELEM_GROUPCTX)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Each id is written as its own element holding the id text, for example an "Id" element
        /// containing 500.
        /// </summary>
        public void WriteXml(XmlWriter xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException(nameof(xml));
            }
            foreach (ObjectId id in this.Items)
            {
                xml.WriteStartElement(XML_ELEM_OBJECTID);
                xml.WriteValue(id.Id);
                xml.WriteFullEndElement();
            }
        }
       
        /// <summary>
        /// 取得对象使用的早期架构
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        #endregion
        /// <summary>
        /// 克隆当前的对象集合
        /// </summary>
        /// <returns>克隆后的对象</returns>
        public ObjectIdCollection Clone()
        {
            ObjectIdCollection clonedCollection = new ObjectIdCollection();
            foreach (ObjectId id in this.Items)
            {
                clonedCollection.Add(new ObjectId(id.Id));

            }
            return clonedCollection;
        }
        #endregion
    }


}
