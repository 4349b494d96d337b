/*
 * Holds the layout sets of the measure spaces in a document and reads or writes them as one
 * MeasureSpacesLayouts element. Each child element is given to its own MeasureSpaceLayouts, which
 * reads its name and folders from the reader. ToXml writes the sets back in list order.
 */
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.Cube
{
    /// <summary>
    /// Store the Layouts for the whole document
    /// I.E. holds a list of MeasureSpaceLayouts
    /// </summary>
    public class MeasureSpacesLayouts
    {
        private List<MeasureSpaceLayouts> measureSpaceLayouts = new List<MeasureSpaceLayouts>();
        private const string XML_ELEMENT = "MeasureSpacesLayouts";

        /// <summary>
        /// Returns the first set whose name equals measureName exactly, or null if none does.
        /// </summary>
        public MeasureSpaceLayouts GetMeasureLayouts(string measureName)
        {
            foreach (MeasureSpaceLayouts layouts in measureSpaceLayouts)
            {
                if (layouts.Name == measureName)
                {
                    return layouts;
                }
            }
            return null;
        }

        public List<MeasureSpaceLayouts> MeasureLayouts
        {
            // Exposes the live list with no setter; callers add or remove sets on it directly.
            get { return measureSpaceLayouts; }
        }

        /// <summary>
        /// save the MeasureSpaceLayouts as Xml
        /// </summary>
        /// <param name="xml"></param>
        public void ToXml(XmlWriter xml)
        {
            xml.WriteStartElement(XML_ELEMENT);
            foreach (MeasureSpaceLayouts layouts in measureSpaceLayouts)
            {
                layouts.ToXml(xml);
            }
            xml.WriteFullEndElement();
        }

        /// <summary>
        /// Load the MeasureSpaceLayouts from xml
        /// </summary>
        /// <param name="xml"></param>
        public void FromXml(XmlReader xml)
        {
            measureSpaceLayouts.Clear();

            if ((xml.Name == XML_ELEMENT) || (xml.ReadToFollowing(XML_ELEMENT)))
            {
                if (!xml.IsEmptyElement)
                {
                    while (xml.Read())
                    {
                        if (xml.NodeType == XmlNodeType.Element)
                        {
                            // Every element node reached here is treated as a measure space. For a
                            // MeasureSpaceLayouts element, FromXml replaces the empty name with
                            // the Name attribute and clears the default folder the constructor
                            // adds.
                            MeasureSpaceLayouts layout = new MeasureSpaceLayouts(string.Empty);
                            layout.FromXml(xml);
                            measureSpaceLayouts.Add(layout);
                        }
                        else if (xml.Name == XML_ELEMENT)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }
}
