/*
 * Holds filter sets keyed by their names. FromXml empties the dictionary and rebuilds it from the
 * FilterSet elements inside a FilterSets element. ToXml writes only the FilterSet elements,
 * without the FilterSets wrapper that FromXml looks for. Clone deep-copies each entry.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Designer.RDLReport
{
    public class FilterSets : Dictionary<string, FilterSet>, ICloneable
    {
        public FilterSets() 
        {
        }

        public FilterSets(XmlReader xml)
        {
            FromXml(xml);
        }

        #region methods

        // set properties based on XML data from the reader;
        // reader is assumed to be at the opening element tag
        public void FromXml(XmlReader xml)
        {
            // Clearing first makes reading replace the contents rather than merge into them.
            this.Clear();
            XmlUtilReadTo(xml, "FilterSets");
            do
            {
                if (xml.Name == "FilterSet" && xml.IsStartElement())
                {
                    FilterSet fs = null;
                    try
                    {
                        // Each FilterSet reads its own Name and FilterData; a repeated name makes
                        // Add throw.
                        fs = new FilterSet(xml);
                    }
                    finally
                    {
                        if (fs != null)
                            this.Add(fs.Name, fs);
                    }
                }

                // Stop at the closing FilterSets tag or an empty FilterSets element, so the reader
                // never moves beyond the collection.
                if (xml.Name == "FilterSets" && (!xml.IsStartElement() || xml.IsEmptyElement))
                    break;

            } while (xml.Read());
        }


        // produce XML that represents these properties;
        // this is done manually, to control XML output
        public void ToXml(XmlWriter xml)
        {
            foreach (FilterSet fs in this.Values)
            {
                fs.ToXml(xml);
            }
        }

        public object Clone()
        {
            FilterSets clone = new FilterSets();
            foreach (FilterSet fs in this.Values)
            {
                // FilterSet.Clone copies the selection through an XML round trip, so the clone
                // shares no DataSelection.
                FilterSet fsc = ((FilterSet)fs.Clone());
                clone.Add(fsc.Name, fsc);
            }
            return clone;
        }

        #endregion


        /// <summary>
        /// The reader only moves when it is not already on the tag.
        /// </summary>
        private void XmlUtilReadTo(XmlReader xml, string tag)
        {
            if (xml.Name != tag)
                xml.ReadToFollowing(tag);
        }
    }
}
