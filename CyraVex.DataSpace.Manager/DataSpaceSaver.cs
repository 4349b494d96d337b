/*
 * Saves a data space through the client's DataSpaceManager and returns the operation errors it
 * reports, which a callback gathers into a list created fresh for each Save; the one-argument
 * overload uses the current text language.
 */
using System.Collections.Generic;
using CyraVex.DataEngine;
using CyraVex.Client;
using CyraVex.Types.Data;
using CyraVex.Resources;

namespace CyraVex.DataSpace.Manager
{
    public class DataSpaceSaver
    {
        private CyraVexClient client;
        private List<OperationErrorArgs> l;

        public DataSpaceSaver(CyraVexClient client)
        {
            this.client = client;
        }

        public List<OperationErrorArgs> Save(CyraVex.DataEngine.DataSpace dataSpace)
        {
            return Save(dataSpace, Text.CurrentLanguage);
        }

        public List<OperationErrorArgs> Save(CyraVex.DataEngine.DataSpace dataSpace, Text.Languages language)
        {
            // Returns null when there is no client or no DataSpaceManager is available, and an
            // empty list when the save reports no errors.
            if (client != null)
            {
                DataSpaceManager dataSpaceManager = (DataSpaceManager)client.GetBusinessObject(typeof(DataSpaceManager));
                if (dataSpaceManager != null)
                {
                    l = new List<OperationErrorArgs>();
                    dataSpaceManager.Save(dataSpace, language, new DataSpaceManager.OperationError(manager_OperationError));
                    return l;
                }
            }
            return null;
        }

        void manager_OperationError(object sender, OperationErrorArgs args)
        {
            l.Add(args);
        }
    }
}
