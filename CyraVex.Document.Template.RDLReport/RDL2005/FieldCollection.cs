/*
 * List of Field objects bound to a Fields element; DataSet hands both the loading and the writing
 * of its fields to this list.
 */
using System.Collections.Generic;

using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class FieldCollection: List<Field>
    {
        internal const string XmlName = "Fields";

        #region Method

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            foreach (Field field in this)
            {
                field.Write(writer);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;
            foreach (XmlNode subnode in node.ChildNodes)
            {
                // The child name is matched as a literal. Each match becomes a new Field appended
                // to the list, and other elements are skipped.
                if (subnode.Name == "Field")
                {
                    this.Add(new Field(subnode));
                }
            }
        }
        #endregion
    }
}
