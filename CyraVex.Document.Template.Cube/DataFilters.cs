/*
 * Holds the filter settings for a cube template, a list of hidden measure space names plus an
 * optional data space, and moves them to and from XML. ToXml writes a DataFilters element holding
 * a HiddenMeasureSpaces list of MeasureSpace elements that carry a Name attribute, then the data
 * space if one is set. FromXml reads the same shape back in that order and replaces both the list
 * and the data space.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

using CyraVex.Types.Objects;

namespace CyraVex.Document.Template.Cube
{
    public class DataFilters
    {
        private List<string> hiddenMeasureSpaces = new List<string>();
        private CyraVexDataSpace cyraVexDataSpace;

        private const string XML_DATAFILTER = "DataFilters";
        private const string XML_HIDDENMEASURE = "HiddenMeasureSpaces";
        private const string XML_MEASURE = "MeasureSpace";
        private const string XML_NAME = "Name";
        private const string XML_CYRAVEXDATASPACE = "CyraVexDataSpace";

        [Category("External Source Filters")]
        public List<string> HiddenMeasureSpaces
        {
            get
            {
                return hiddenMeasureSpaces;
            }
            set
            {
                hiddenMeasureSpaces = value;
            }
        }

        internal CyraVexDataSpace CyraVexDataSpace
        {
            get { return cyraVexDataSpace; }
            set { cyraVexDataSpace = value; }
        }

        /// <summary>
        /// Pull the data out of specified xml
        /// </summary>
        /// <param name="xml"></param>
        public void FromXml(XmlReader xml)
        {
            // Moves to the DataFilters element; reading then depends on HiddenMeasureSpaces coming
            // before CyraVexDataSpace, the order ToXml writes them in.
            xml.ReadToFollowing(XML_DATAFILTER);

            // Reloading replaces the names rather than appending, so calling FromXml twice on one
            // instance does not duplicate them.
            hiddenMeasureSpaces.Clear();

            xml.ReadToFollowing(XML_HIDDENMEASURE);
            // A self-closing HiddenMeasureSpaces has no end tag, so the loop is skipped; otherwise
            // reading stops at the first node named HiddenMeasureSpaces, which is its end tag.
            if (!xml.IsEmptyElement)
            {
                while (xml.Read())
                {
                    if (xml.Name == XML_HIDDENMEASURE)
                    {
                        break;
                    }
                    else if (xml.Name == XML_MEASURE && xml.NodeType == XmlNodeType.Element)
                    {
                        // XmlReader.GetAttribute returns null when the attribute is absent, so a
                        // MeasureSpace without Name adds a null entry.
                        hiddenMeasureSpaces.Add(xml.GetAttribute(XML_NAME));
                    }
                }
            }

            xml.ReadToFollowing(XML_CYRAVEXDATASPACE);
            // When no CyraVexDataSpace follows, ReadToFollowing leaves the reader at end of input
            // with a different Name, so the data space is cleared, matching ToXml leaving out a
            // null one.
            if (xml.Name == XML_CYRAVEXDATASPACE)
            {
                CyraVexDataSpace = new CyraVexDataSpace(xml);
            }
            else
            {
                CyraVexDataSpace = null;
            }
        }

        /// <summary>
        /// Push the filters out as xml
        /// </summary>
        /// <param name="xml"></param>
        public void ToXml(XmlWriter xml)
        {
            xml.WriteStartElement(XML_DATAFILTER);

            xml.WriteStartElement(XML_HIDDENMEASURE);
            foreach (string hiddMeasure in hiddenMeasureSpaces)
            {
                xml.WriteStartElement(XML_MEASURE);
                xml.WriteAttributeString(XML_NAME, hiddMeasure);
                xml.WriteEndElement();
            }
            xml.WriteEndElement();

            if (cyraVexDataSpace != null)
            {
                cyraVexDataSpace.ToXml(xml);
            }

            xml.WriteEndElement();
        }
    }
}
