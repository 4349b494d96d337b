/*
 * Keeps, for one measure space, an ordered list of folders of cube layouts together with its name,
 * display text and the name of its default layout. Lookups search folders in order and return the
 * first folder or layout with the exact name, and the move methods shift an entry by a signed step
 * within its own list. FromXml and ToXml round-trip the whole set as a MeasureSpaceLayouts element
 * whose folders sit inside a CubeLayouts wrapper, each folder serialising itself.
 */
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.Cube
{
    /// <summary>
    /// Manages the LayoutExt's Per MeasureSpace
    /// </summary>
    public class MeasureSpaceLayouts
    {
        private string name;
        private string text;
        private List<Folder> folders;
        private string defaultLayout = string.Empty;
        private const string XML_ELEMENT = "MeasureSpaceLayouts";

        public MeasureSpaceLayouts(string measureName)
        {
            name = measureName;
            folders = new List<Folder>();
            // A new instance starts with one folder whose name is the empty string, so layouts can
            // be added before any folder is created; FromXml clears it.
            folders.Add(new Folder());
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        
        public string DefaultLayout
        {
            get { return defaultLayout; }
            set { defaultLayout = value; }
        }

        // Folder Management

        public Folder GetFolder(string folderName)
        {
            foreach (Folder folder in folders)
            {
                if (folder.Name == folderName)
                {
                    return folder;
                }
            }
            return null;
        }

        public List<Folder> Folders
        {
            get { return folders; }
            set { folders = value; }
        }

        /// <summary>
        /// Folders are searched in list order, so if two folders hold layouts of the same name, the
        /// one in the earlier folder is returned.
        /// </summary>
        public CubeLayoutExt GetCubeLayout(string layoutName)
        {
            foreach (Folder folder in folders)
            {
                foreach (CubeLayoutExt layout in folder.CubeLayouts)
                {
                    if (layout.Name == layoutName)
                    {
                        return layout;
                    }
                }
            }
            return null;
        }

        public void RemoveCubeLayout(CubeLayoutExt view)
        {
            foreach (Folder folder in folders)
            {
                folder.CubeLayouts.Remove(view);
            }
        }

        public void MoveFolder(string folderName, int step)
        {
            for (int i = 0; i < folders.Count; i++)
            {
                Folder folder = folders[i];
                if (folderName == folder.Name)
                {
                    folders.RemoveAt(i);
                    // The index is taken after removal and clamped to 0..Count. For folders A,B,C,
                    // MoveFolder("A", 1) removes A to leave B,C and inserts at 1, giving B,A,C;
                    // with step 5 the index clamps to 2, giving B,C,A. Only the first folder with
                    // the name moves, and an unknown name changes nothing.
                    i = i + step;
                    
                    if(i<0)
                    {
                        i = 0;
                    }
                    if(i>folders.Count)
                    {
                        i = folders.Count;
                    }   

                    folders.Insert(i, folder);
                    return;
                }
            }
        }

        public void MoveLayout(string viewName, int step)
        {
            foreach (Folder folder in folders)
            {
                for (int i = 0; i < folder.CubeLayouts.Count; i++)
                {
                    CubeLayoutExt view = folder.CubeLayouts[i];
                    if (viewName == view.Name)
                    {
                        folder.CubeLayouts.RemoveAt(i);
                        // Same clamping as MoveFolder, but the layout stays in the folder where it
                        // was found; a step past either end puts it first or last there, not into
                        // a neighbouring folder.
                        i = i + step;
                        if(i<0) 
                        {
                            i=0;
                        }

                        if(i>folder.CubeLayouts.Count)
                        {
                            i=folder.CubeLayouts.Count;
                        }
                        folder.CubeLayouts.Insert(i, view);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Load the MeasureSpaceLayouts from XML
        /// </summary>
        /// <param name="xml"></param>
        public void FromXml(XmlReader xml)
        {
            folders.Clear();
            // The search is skipped when the reader already sits on the element, as when
            // MeasureSpacesLayouts hands it over; if none is found, the instance keeps no folders
            // and its old name, text and default.
            if ((xml.Name == XML_ELEMENT) ||(xml.ReadToFollowing(XML_ELEMENT)))
            {
                name = xml.GetAttribute("Name");
                text = xml.GetAttribute("Text");
                defaultLayout = xml.GetAttribute("Default");

                if (!xml.IsEmptyElement)
                {
                    while (xml.Read())
                    {
                        if (xml.NodeType == XmlNodeType.Element)
                        {
                            // Folder elements are picked up wherever they appear before the end
                            // tag, so the CubeLayouts wrapper that ToXml writes is read past
                            // without a check.
                            if (xml.Name == "Folder")
                            {
                                Folder folder = new Folder();
                                folder.FromXml(xml);
                                folders.Add(folder);
                            }
                        }
                        else if (xml.Name == XML_ELEMENT)
                        {
                            break;
                        }
                    }

                    // A null default means the Default attribute was absent. The name is then
                    // taken from layouts flagged by defaultDepreciated, and because the loop does
                    // not stop, the last flagged layout wins.
                    if (defaultLayout == null) // Legacy XML Support
                    {
                        foreach (Folder folder in folders)
                        {
                            foreach (CubeLayoutExt layoutExt in folder.CubeLayouts)
                            {
                                if (layoutExt.defaultDepreciated)
                                {
                                    defaultLayout = layoutExt.Name;
                                }
                            }
                        }
                    }
                }   
            }
        }

        /// <summary>
        /// save the MeasureSpacesLayouts as XML
        /// </summary>
        /// <param name="xml"></param>
        public void ToXml(XmlWriter xml)
        {
            xml.WriteStartElement(XML_ELEMENT);
            xml.WriteAttributeString("Name", name);
            xml.WriteAttributeString("Text", text);
            xml.WriteAttributeString("Default", defaultLayout);

            xml.WriteStartElement("CubeLayouts");
            foreach (Folder folder in folders)
            {
                folder.ToXml(xml);
            }
            xml.WriteFullEndElement();

            xml.WriteFullEndElement();
        }
    }
}
