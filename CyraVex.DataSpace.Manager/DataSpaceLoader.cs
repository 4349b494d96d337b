/*
 * Loads a data space through the client's DataSpaceManager and returns the errors reported during
 * that load. Every Load overload forwards to the five-argument version, which passes the manager
 * two callbacks: one records each reported operation error, the other records a preload-limit
 * error and tells the engine to stop. A fresh list is stored in the shared field at the start of
 * each load, and both callbacks append to that field.
 */
using System;
using System.Collections.Generic;
using CyraVex.DataEngine;
using CyraVex.Client;
using CyraVex.Types.Data;
using CyraVex.Resources;

namespace CyraVex.DataSpace.Manager
{
    public class DataSpaceLoader
    {
        private CyraVexClient client;
        /// <summary>
        /// Error list of the most recent Load call; it is replaced on each call and filled only by
        /// the two callbacks.
        /// </summary>
        private List<OperationErrorArgs> l;

        public DataSpaceLoader(CyraVexClient client)
        {
            this.client = client;
        }

        public List<OperationErrorArgs> Load(CyraVex.DataEngine.DataSpace dataSpace, DataSelection dataSelection)
        {
            // A null selection passes null time, object and version selections, and the current
            // text language is used.
            return this.Load(dataSpace, dataSelection == null ? null : dataSelection.Time, dataSelection == null ? null : dataSelection.Object, dataSelection == null ? null : dataSelection.Version, Text.CurrentLanguage);
        }

        public List<OperationErrorArgs> Load(CyraVex.DataEngine.DataSpace dataSpace, DataSelection dataSelection, Text.Languages language)
        {
            return this.Load(dataSpace, dataSelection == null ? null : dataSelection.Time, dataSelection == null ? null : dataSelection.Object, dataSelection == null ? null : dataSelection.Version, language);
        }

        public List<OperationErrorArgs> Load(CyraVex.DataEngine.DataSpace dataSpace, TimeSelection timeSelection, ObjectSelection objectSelection)
        {
            return this.Load(dataSpace,timeSelection, objectSelection, null, Text.CurrentLanguage);
        }

        public List<OperationErrorArgs> Load(CyraVex.DataEngine.DataSpace dataSpace, TimeSelection timeSelection, ObjectSelection objectSelection, VersionSelection versionSelection)
        {
            return this.Load(dataSpace, timeSelection, objectSelection, versionSelection, Text.CurrentLanguage);
        }

        public List<OperationErrorArgs> Load(CyraVex.DataEngine.DataSpace dataSpace, TimeSelection timeSelection, ObjectSelection objectSelection, Text.Languages language)
        {
            return this.Load(dataSpace, timeSelection, objectSelection, null, language);
        }

        public List<OperationErrorArgs> Load(CyraVex.DataEngine.DataSpace dataSpace, TimeSelection timeSelection, ObjectSelection objectSelection, VersionSelection versionSelection, Text.Languages language)
        {
            // Null comes back when there is no client or it yields no DataSpaceManager; an empty
            // list means the load reported no errors.
            if (client != null)
            {
                DataSpaceManager dataSpaceManager = (DataSpaceManager)client.GetBusinessObject(typeof(DataSpaceManager));
                if (dataSpaceManager != null)
                {
                    l = new List<OperationErrorArgs>();
                    dataSpaceManager.Load(dataSpace, timeSelection, objectSelection,versionSelection, language, new DataSpaceManager.OperationError(manager_OperationError), null,
                          new CyraVex.DataEngine.DataSpaceDBManager.PreLoadControlDelegate(manager_PreLoadControl)
                        );
                    return l;
                }
            }
            return null;
        }

        void manager_OperationError(object sender, OperationErrorArgs args)
        {
            l.Add(args);
        }

        /// <summary>
        /// Ignores the measure and the row estimate: whenever the engine calls it, one LoadError is
        /// recorded and the preload is stopped.
        /// </summary>
        CyraVex.DataEngine.DataSpaceDBManager.PreLoadControlEnum manager_PreLoadControl(object sender, MeasureSpace measure, int estimatedRows)
        {
            l.Add(new OperationErrorArgs(OperationErrorArgs.ErrorType.LoadError, "PreLoad limit reached.", null));
            return DataSpaceDBManager.PreLoadControlEnum.Stop;
        }
    }
}
