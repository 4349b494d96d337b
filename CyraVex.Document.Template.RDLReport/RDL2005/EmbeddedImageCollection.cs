using System.Collections.Generic;
using System.Xml;

using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    /// <summary>
    /// Summary description for EmbeddedImageCollection.
    /// </summary>
	public class EmbeddedImageCollection : List<EmbeddedImage>
	{
		internal const string XmlName = "EmbeddedImages";

        /// <summary>
        /// Initializes a new instance of the <see cref="T:EmbeddedImageCollection"/> class.
        /// </summary>		
		public EmbeddedImageCollection()
			: base()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="EmbeddedImageCollection" /> class.
        /// </summary>
        /// <param name="node">Node.</param>
		public EmbeddedImageCollection(XmlNode node) : this ()
        {
            LoadFromXML(node);
        }

		#region RDL


        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">Writer.</param>
        public void Write(XmlWriter writer)
		{
			// An empty collection writes nothing, so no empty EmbeddedImages element appears in
			// the output.
			if(Count < 1)
			{
				return;
			}

			writer.WriteStartElement(XmlName);
			foreach(EmbeddedImage ei in this)
			{
				ei.Write(writer);
			}

			writer.WriteEndElement();
		}

        /// <summary>
        /// Loads the XML.
        /// </summary>
        /// <param name="node">Node.</param>
		public void LoadFromXML(XmlNode node)
        {
            // A null node or one with another name leaves the collection as it is rather than
            // failing.
            if(node == null || node.Name != XmlName)
            {
                return;
            }

            foreach(XmlNode curNode in node.ChildNodes)
            {
                // Children with any other name, including comments and whitespace nodes, are
                // skipped.
                if(curNode.Name == "EmbeddedImage")
                {
                    Add(new EmbeddedImage(curNode));
                }
            }
            
        }
		#endregion RDL

	}
}
