/*
 * Abstract base for parts of a dashboard item that read and write themselves as XML, each keeping
 * the owning item passed to its constructor.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;

using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Types.Attribute;

namespace CyraVex.Document.Template.Dashboard.Item.Base
{
    [TypeConverter(typeof(ReadOnlyConverter))]
    public abstract class DashboardSubItem : IXmlSerializable
    {
        private DashboardItem item;

        /// <summary>
        /// Subclasses implement both the plain and the styleOnly overloads; this base calls none of
        /// them itself.
        /// </summary>
        public abstract void ReadXml(XmlReader reader);
        public abstract void ReadXml(XmlReader reader, bool styleOnly);
        public abstract void WriteXml(XmlWriter writer);
        public abstract void WriteXml(XmlWriter writer, bool styleOnly);

        /// <summary>
        /// Hidden from designer property grids, and read-only because only the constructor sets the
        /// owner.
        /// </summary>
        [Browsable(false)]
        public virtual DashboardItem Item
        {
            get { return item; }
        }

        /// <summary>
        /// Returning null means no inline schema is offered.
        /// </summary>
        public virtual XmlSchema GetSchema()
        {
            return null;
        }

        public DashboardSubItem(DashboardItem item)
        {
            this.item = item;
        }
    }
}
