/*
 * Saves and restores, per identifier string, an array of DataSelection objects as an XML string in
 * user settings under one fixed key. SetSelection writes a DataSelections root holding one element
 * per selection through each item's WriteXml. GetSelection reads that string back, building a
 * DataSelection at each DataSelection start element. Both fetch the UserSettingsManager from the
 * client and return null or false when it is not available.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using CyraVex.Client;
using CyraVex.Types.Data;
using CyraVex.UserSettings.Manager;
using System.Xml;
using System.IO;

#endregion

namespace CyraVex.Data.Context.Selection
{
    /// <since>
    /// Version 3.0
    /// </since>
    public class DocumentSelectionManager : BusinessObject
    {
        #region Internal Variables
        
        #endregion

        #region Construction / Deconstruction

        public DocumentSelectionManager(CyraVexClient client)
            : base(client)
        {
        }

        #endregion

        #region Private Member
        /// <summary>
        /// Settings key that both methods pass to the settings manager together with idStr.
        /// </summary>
        private const string DOCUMENT_SELECTION = "DOCUMENT_SELECTION";

        #endregion

        #region Public Member

        /// <summary>
        /// Returns null rather than an empty array when the manager is missing, nothing is stored,
        /// or no DataSelection element is found.
        /// </summary>
        public DataSelection[] GetSelection(string idStr)
        {
            UserSettingsManager ausm = (UserSettingsManager)this.CyraVexClient.GetBusinessObject(typeof(UserSettingsManager));
            if (ausm != null)
            {
                string selectionStr = ausm.Get(DOCUMENT_SELECTION, false, idStr);
                if (!String.IsNullOrEmpty(selectionStr))
                {
                    List<DataSelection> list = new List<DataSelection>();
                    using (XmlTextReader reader = new XmlTextReader(new StringReader(selectionStr)))
                    {
                        // With no resolver, external references in the stored text are not fetched
                        // while parsing.
                        reader.XmlResolver = null;
                        while (reader.Read())
                        {
                            // End tags carry the same name, so the NodeType check keeps them from
                            // adding a second object.
                            if (reader.Name == "DataSelection" && reader.NodeType == XmlNodeType.Element)
                            {
                                list.Add(new DataSelection(reader));
                            }
                        }
                    }
                    if (list.Count > 0)
                    {
                        return list.ToArray();
                    }
                }
            }
            return null;
        }

        public bool SetSelection(string idStr,DataSelection[] selection)
        {
            UserSettingsManager ausm = (UserSettingsManager)this.CyraVexClient.GetBusinessObject(typeof(UserSettingsManager));
            if (ausm != null)
            {
                StringBuilder sb = new StringBuilder();
                using (XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb)))
                {
                    writer.WriteStartElement("DataSelections");
                    // A null array still stores an empty DataSelections root, which GetSelection
                    // then reads back as null.
                    if(selection != null)
                    {
                        for(int i=0;i<selection.Length;i++)
                        {
                            selection[i].WriteXml(writer);
                        }
                    }
                    writer.WriteEndElement();
                }
                return ausm.Set(DOCUMENT_SELECTION, sb.ToString(), false,idStr);
            }
            return false;
        }
        
        #endregion
    }
}
