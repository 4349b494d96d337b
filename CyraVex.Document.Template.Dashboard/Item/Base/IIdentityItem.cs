/*
 * Contract for XML-serializable objects that expose a string Id through a getter.
 */
using System.Xml.Serialization;

namespace CyraVex.Document.Template.Dashboard.Item.Base
{
    public interface IIdentityItem : IXmlSerializable
    {
        string Id { get; }
    }
}
