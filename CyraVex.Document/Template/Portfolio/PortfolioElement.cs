/*
 * Base for portfolio template nodes stored as one XML element: ReadXml and WriteXml handle the
 * element framing and call the subclass hooks, attributes before child elements.
 */
using System.Xml;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.Portfolio
{
    public abstract class PortfolioElement : IXmlSerializable, System.ComponentModel.INotifyPropertyChanged
    {
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public virtual void ReadXml(XmlReader reader)
        {
            // Reads in place if the reader is already on this element; otherwise skips ahead to
            // the next one, and if none exists the object stays unchanged.
            if ((reader.Name == this.XmlElementName) || reader.ReadToFollowing(this.XmlElementName))
            {
                // Attributes are read while the reader is still on the start tag, before child
                // content.
                this.ReadAttributes(reader);
                this.ReadElements(reader);
            }
        }

        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(this.XmlElementName);
            this.WriteAttributes(writer);
            this.WriteElements(writer);
            // Always writes a separate closing tag, never a self-closing element, even when empty.
            writer.WriteFullEndElement();
        }

        protected abstract string XmlElementName { get; }
        protected abstract void WriteAttributes(XmlWriter writer);
        protected abstract void WriteElements(XmlWriter writer);
        protected abstract void ReadAttributes(XmlReader reader);
        protected abstract void ReadElements(XmlReader reader);

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
