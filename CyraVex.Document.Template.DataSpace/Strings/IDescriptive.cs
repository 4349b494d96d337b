/*
 * Requires a settable ObjectDescription property on implementing types within this assembly.
 */
using System.Xml.Serialization;

namespace CyraVex.Document.Template.DataSpace.Strings
{
  interface IDescriptive
  {
    ObjectDescription Description { get; set;  }
  }
}
