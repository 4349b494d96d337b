/*
 * Represents a named group of cube layouts and reads or writes it as a Folder element whose
 * children are CubeLayoutExt elements. Each child is parsed by a fresh CubeLayoutExt that receives
 * the reader on the child's start tag. ToXml writes the layouts back in list order, so their order
 * survives a round trip.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

using CyraVex.Document.Template.Cube.TypeEditors;
using CyraVex.Types.Attribute;

namespace CyraVex.Document.Template.Cube
{
    /// <summary>
    /// Defines a folder, containing a list of cubelayouts
    /// Each measurespace can hold a List of Folders containing CubeLayoutsExt
    /// </summary>
    public class Folder
    {
        private string name = string.Empty;
        private List<CubeLayoutExt> cubeLayouts = new List<CubeLayoutExt>();
        private const string XML_ELEMENT = "Folder";

        [Category("Folder")]
        [DescriptionEx("StringFolder.Name")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name; returns the first match, or null if no
        /// layout has that name.
        /// </summary>
        public CubeLayoutExt GetCubeLayout(string layoutName)
        {
            foreach (CubeLayoutExt existingview in cubeLayouts)
            {
                if (existingview.Name == layoutName)
                {
                    return existingview;
                }
            }
            return null;
        }

        [Browsable(false)]
        public List<CubeLayoutExt> CubeLayouts
        {
            get { return cubeLayouts; }
            set { cubeLayouts = value; }
        }

        public void FromXml(XmlReader xml)
        {
            cubeLayouts.Clear();

            // The reader may already sit on the Folder start tag, as when a parent loop hands it
            // over; skipping the search then keeps the current folder from being passed by.
            if(xml.Name != XML_ELEMENT)
            {
                xml.ReadToFollowing(XML_ELEMENT);
            }
            Name = xml.GetAttribute("Name");

            if (!xml.IsEmptyElement)
            {
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.Element)
                    {
                        if (xml.Name == "CubeLayoutExt")
                        {
                            CubeLayoutExt cubeLayout = new CubeLayoutExt();
                            cubeLayout.FromXml(xml);
                            cubeLayouts.Add(cubeLayout);
                        }
                    }
                    else if (xml.Name == XML_ELEMENT)
                    {
                        // Only a non-element node named Folder, this folder's end tag, ends the
                        // reading; a self-closing Folder never enters the loop.
                        break;
                    }
                }
            }
        }

        public void ToXml(XmlWriter xml)
        {
            xml.WriteStartElement(XML_ELEMENT);
            xml.WriteAttributeString("Name", name);
            foreach (CubeLayoutExt view in cubeLayouts)
            {
                view.ToXml(xml);
            }
            xml.WriteEndElement();
        }
    }
}
