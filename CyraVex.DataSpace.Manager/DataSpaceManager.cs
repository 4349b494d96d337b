/*
 * Loads and saves DataEngine data spaces through a provider-specific DataSpaceDBManager, and
 * reshapes the DataSelection objects (object, time and version parts) that drive a load. Load,
 * Save and LoadMetaData pick the provider from the connection's database type, attach the DB
 * manager's and data space's events to private handlers, and run the operation. While an operation
 * runs, its data space is a key in a shared dictionary, so those handlers can send errors and
 * progress to the callbacks the caller passed for that space. ConvertSelection, MergeSelection and
 * ConvertEmptySelection name, combine and fill selection dimensions, telling time dimensions from
 * object dimensions by the group ids in a static set. CreateDataSpace builds a data space from
 * serialized XML content according to a document type code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using CyraVex.Client;
using CyraVex.DB.Common;
using CyraVex.DataEngine;
using CyraVex.Document.Template.ExternalDataSpace;
using CyraVex.Types.Data;
using CyraVex.Types.Time;
using CyraVex.Types.Objects;
using CyraVex.Log;
using CyraVex.Objects;
using CyraVex.Resources;

namespace CyraVex.DataSpace.Manager
{
    /// <summary>
    /// Business object bound to a CyraVex client; the client's connection supplies the database
    /// type, the user id used for audits and the group list used when merging and filling
    /// selections.
    /// </summary>
    public class DataSpaceManager : BusinessObject
    {
        /// <summary>
        /// Signature of the caller's error callback; the handlers below raise it with this manager
        /// as sender and an OperationErrorArgs holding an error type, a message and a detail
        /// object.
        /// </summary>
        public delegate void OperationError(object sender, OperationErrorArgs args);
        /// <summary>
        /// Signature of the caller's progress callback; manager_Progress wraps the DB manager's
        /// ProgressArgs in OperationProgressArgs before invoking it.
        /// </summary>
        public delegate void OperationProgress(object sender, OperationProgressArgs args);

        /// <summary>
        /// The pair of callbacks registered for one data space during a Load or Save; either member
        /// may be null, and every handler checks for null before invoking.
        /// </summary>
        internal class DataSpaceTarget
        {
            public OperationError TargetError;
            public OperationProgress TargetProgress;

            public DataSpaceTarget(OperationError targetError, OperationProgress targetProgress)
            {
                TargetError = targetError;
                TargetProgress = targetProgress;
            }
        }

        /// <summary>
        /// Document type codes accepted by CreateDataSpace; any other value makes it log a warning
        /// and return null.
        /// </summary>
        private const int DocumentTypeStandard = 6;
        private const int DocumentTypeProject = 14;
        private const int DocumentTypeExternal = 18;

        /// <summary>
        /// Group ids that mark a dimension as a time dimension. Selection conversion and filling
        /// treat dimensions whose GroupIdStr is in this set as time dimensions and all others as
        /// object dimensions; the default string comparer makes the match case sensitive.
        /// </summary>
        private static HashSet<string> hGroupIdStr = new HashSet<string>();

        /// <summary>
        /// Runs once before the type is first used; after that the set is only read.
        /// </summary>
        static DataSpaceManager()
        {
            hGroupIdStr.Add("Date");    	// time
            hGroupIdStr.Add("Month");    	// time
            hGroupIdStr.Add("Quarter");    	// time
            hGroupIdStr.Add("Year");    	// time
            hGroupIdStr.Add("WeekDay");    	// time
            hGroupIdStr.Add("Week");    	// time
            hGroupIdStr.Add("WeekYear");    	// time
        }

        /// <summary>
        /// Lends data spaces by id string: ConvertSelection and MergeSelection take a space with
        /// Get and hand it back with Set in a finally block.
        /// </summary>
        private DataSpaceCache cache = null;
        public DataSpaceCache Cache
        {
            get { return cache; }
            set { cache = value; }
        }

        /// <summary>
        /// Copied to each DB manager as PreLoadBaseLimit at the start of a load; the constructor
        /// sets it to 2000000.
        /// </summary>
        private int loadLimit = 0;
        public int LoadLimit
        {
            get { return loadLimit; }
            set { loadLimit = value; }
        }

        /// <summary>
        /// Routes events to callbacks. It is keyed by the data space being loaded or saved, filled
        /// at the start of Load or Save and emptied in their finally blocks. Dictionary.Add throws
        /// ArgumentException when the same data space is already registered, and that exception
        /// reaches the caller of Load or Save.
        /// </summary>
        private Dictionary<DataEngine.DataSpace, DataSpaceTarget> dictionary = null;
        public DataSpaceManager(CyraVexClient client)
            : base(client)
        {
            this.dictionary = new Dictionary<DataEngine.DataSpace, DataSpaceTarget>();

            this.cache = new DataSpaceCache(client);
            // Default row limit for pre-loading; callers may change it through LoadLimit before
            // calling Load.
            this.loadLimit = 2000000;
        }

        /// <summary>
        /// The overloads that take a DataSelection split it into its time, object and version parts
        /// and pass null for every part when the selection itself is null. They use the current
        /// language unless one is given.
        /// </summary>
        public void Load(DataEngine.DataSpace dataSpace, DataSelection dataSelection)
        {
            Load(dataSpace, (dataSelection != null) ? dataSelection.Time : null, (dataSelection != null) ? dataSelection.Object : null, (dataSelection != null) ? dataSelection.Version : null, CyraVex.Resources.Text.CurrentLanguage, null, null, null);
        }
        public void Load(DataEngine.DataSpace dataSpace, DataSelection dataSelection, CyraVex.Resources.Text.Languages language)
        {
            Load(dataSpace, (dataSelection != null) ? dataSelection.Time : null, (dataSelection != null) ? dataSelection.Object : null, (dataSelection != null) ? dataSelection.Version : null, language, null, null, null);
        }
        public void Load(DataEngine.DataSpace dataSpace, DataSelection dataSelection, CyraVex.Resources.Text.Languages language, OperationError targetError)
        {
            Load(dataSpace, (dataSelection != null) ? dataSelection.Time : null, (dataSelection != null) ? dataSelection.Object : null, (dataSelection != null) ? dataSelection.Version : null, language, targetError, null, null);
        }

        /// <summary>
        /// The overloads that take separate selections pass null for the version selection and for
        /// callbacks they do not receive, and the current language when none is given, then forward
        /// to the internal Load.
        /// </summary>
        public void Load(DataEngine.DataSpace dataSpace, TimeSelection timeSelection, ObjectSelection objectSelection)
        {
            Load(dataSpace, timeSelection, objectSelection, null, CyraVex.Resources.Text.CurrentLanguage, null, null, null);
        }
        public void Load(DataEngine.DataSpace dataSpace, TimeSelection timeSelection, ObjectSelection objectSelection, VersionSelection versionSelection)
        {
            Load(dataSpace, timeSelection, objectSelection, versionSelection, CyraVex.Resources.Text.CurrentLanguage, null, null, null);
        }
        public void Load(DataEngine.DataSpace dataSpace, TimeSelection timeSelection, ObjectSelection objectSelection, CyraVex.Resources.Text.Languages language)
        {
            Load(dataSpace, timeSelection, objectSelection, null, language, null, null, null);
        }
        public void Load(DataEngine.DataSpace dataSpace, TimeSelection timeSelection, ObjectSelection objectSelection, VersionSelection versionSelection, CyraVex.Resources.Text.Languages language)
        {
            Load(dataSpace, timeSelection, objectSelection, versionSelection, language, null, null, null);
        }
        public void Load(DataEngine.DataSpace dataSpace, TimeSelection timeSelection, ObjectSelection objectSelection, CyraVex.Resources.Text.Languages language, OperationError targetError)
        {
            Load(dataSpace, timeSelection, objectSelection, null, language, targetError, null, null);
        }
        public void Load(DataEngine.DataSpace dataSpace, TimeSelection timeSelection, ObjectSelection objectSelection, VersionSelection versionSelection, CyraVex.Resources.Text.Languages language, OperationError targetError)
        {
            Load(dataSpace, timeSelection, objectSelection, versionSelection, language, targetError, null, null);
        }
        public void Load(DataEngine.DataSpace dataSpace, TimeSelection timeSelection, ObjectSelection objectSelection, CyraVex.Resources.Text.Languages language, OperationError targetError, OperationProgress targetProgress)
        {
            Load(dataSpace, timeSelection, objectSelection, null, language, targetError, targetProgress, null);
        }
        public void Load(DataEngine.DataSpace dataSpace, TimeSelection timeSelection, ObjectSelection objectSelection, VersionSelection versionSelection, CyraVex.Resources.Text.Languages language, OperationError targetError, OperationProgress targetProgress)
        {
            Load(dataSpace, timeSelection, objectSelection, versionSelection, language, targetError, targetProgress, null);
        }
        /// <summary>
        /// Loads the data of a data space in three steps: it maps version selections onto the
        /// space's versions, prepares the object selection context, then reads data from the
        /// database for a base date range. Nothing happens for a null space or for one whose origin
        /// is Portfolio. Exceptions from the context and data steps are caught and sent to
        /// targetError if one is given, so they do not reach the caller. A non-null
        /// delegatePreLoadControl replaces the default pre-load decision.
        /// </summary>
        internal void Load(DataEngine.DataSpace dataSpace, TimeSelection timeSelection, ObjectSelection objectSelection, VersionSelection versionSelection, CyraVex.Resources.Text.Languages language, OperationError targetError, OperationProgress targetProgress, DataSpaceDBManager.PreLoadControlDelegate delegatePreLoadControl)
        {
            Logger.Debug("Data load started.");

            // validate initial parameters
            if (dataSpace != null && dataSpace.DataSpaceOrigin != DataEngine.DataSpace.DataSpaceOriginEnum.Portfolio)
            {
                // Declared outside the try so the finally block can release it even when a later
                // step fails.
                ObjectSelectionManager objectSelectionManager = null;

                try
                {
                    // Registers the callbacks before any other step, so events raised anywhere
                    // below reach this call's targets.
                    this.dictionary.Add(dataSpace, new DataSpaceTarget(targetError, targetProgress));

                    // Each version descriptor of the space gets the IdStr of the selection version
                    // with the same name. When no name matches, it takes the next unused selection
                    // entry with an empty name, in list order. Example: versions A, B, C against
                    // selections [B→x, ''→y, ''→z] give A→y, B→x, C→z. A descriptor with neither
                    // kind of match keeps its VersionMap.
                    if (versionSelection != null)
                    {
                        // Cursor into the selection list for empty-name entries. It moves only
                        // past entries taken by the empty-name rule, so exact-name matches do not
                        // move it.
                        int iv = 0;
                        foreach (VersionDescriptor vDescriptor in dataSpace.Versions)
                        {
                            bool iadd = true;
                            for(int v = 0; v < versionSelection.Versions.Count; v++)
                            {
                                if(versionSelection.Versions[v].Name == vDescriptor.Name)
                                {
                                    vDescriptor.VersionMap = versionSelection.Versions[v].IdStr;
                                    iadd = false;
                                    break;
                                }
                            }

                            // match empty name
                            if (iadd)
                            {
                                // Starts at the cursor, so each empty-name entry goes to at most
                                // one descriptor.
                                for (int v = iv; v < versionSelection.Versions.Count; v++)
                                {
                                    if (string.IsNullOrEmpty(versionSelection.Versions[v].Name))
                                    {
                                        vDescriptor.VersionMap = versionSelection.Versions[v].IdStr;
                                        iv = v + 1;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // extend context if needed
                    try
                    {
                        // The object selection manager comes from the client and gets the resolved
                        // language before Load. It also supplies the database connection used by
                        // LoadFromDB below. A failure here is reported as LoadError, and the data
                        // step still runs.
                        objectSelectionManager = (ObjectSelectionManager)this.CyraVexClient.GetBusinessObject(typeof(ObjectSelectionManager));
                        objectSelectionManager.Language = Text.ResolveLanguagePrefix(language);
                        objectSelectionManager.Load(dataSpace, timeSelection, objectSelection);
                    }
                    catch (System.Exception exc)
                    {
                        if (targetError != null)
                        {
                            targetError(this, new OperationErrorArgs(OperationErrorArgs.ErrorType.LoadError, exc.Message, exc.StackTrace));
                        }
                    }

                    Logger.Debug("Context prepared.");

                    // load data
                    DataSpaceDBManager dataSpaceManager = null;
                    try
                    {
                        // Base date range for the load: the time selection's dimension named
                        // "Default", else its unnamed one, else the current date alone.
                        DatePoint[] ldpBaseRange = null;

                        if (timeSelection != null)
                        {
                            // The ?? operator relies on the dimension indexer yielding null for a
                            // name it does not hold.
                            TimeSelection.DimensionSelection tsDimension = (timeSelection.Dimensions["Default"] ?? timeSelection.Dimensions[string.Empty]);
                            if (tsDimension != null)
                            {
                                ldpBaseRange = tsDimension.ToArray();
                            }
                        }

                        // A missing or empty range falls back to the single point Now, so
                        // LoadFromDB always receives at least one date.
                        if (ldpBaseRange == null || ldpBaseRange.Length == 0)
                        {
                            ldpBaseRange = new DatePoint[] { DatePoint.Now() };
                        }

                        // OLAP connections use the Offline provider, Oracle uses the Oracle
                        // provider and every other database type uses MSSQLServer; Save and
                        // LoadMetaData choose the same way.
                        if (this.CyraVexClient.Connection.ConfigurationInfo.Database.Type == ConfigurationInfo.DatabaseType.OLAP)
                        {
                            dataSpaceManager = DataSpaceDBManager.CreateInstance(dataSpace, DataSpaceDBManager.DataSpaceProviders.Offline);
                        }
                        else
                        {
                            dataSpaceManager = DataSpaceDBManager.CreateInstance(dataSpace, (this.CyraVexClient.Connection.ConfigurationInfo.Database.Type == ConfigurationInfo.DatabaseType.Oracle ? DataSpaceDBManager.DataSpaceProviders.Oracle : DataSpaceDBManager.DataSpaceProviders.MSSQLServer));
                        }

                        // When CreateInstance returns null, no data is read and no error is
                        // reported.
                        if (dataSpaceManager != null)
                        {
                            dataSpaceManager.Language = Text.ResolveLanguagePrefix(language);
                            // Copies the current LoadLimit into this load's DB manager, so
                            // changing LoadLimit later does not affect a load already under way.
                            dataSpaceManager.PreLoadBaseLimit = this.LoadLimit;

                            // Error forwarding is attached only when a target exists. DB errors go
                            // through manager_OperationError, and compilation and calculation
                            // errors raised by the data space go through the two dataSpace_
                            // handlers; each handler finds the target through the dictionary.
                            if (targetError != null)
                            {
                                dataSpaceManager.OperationError += new DataSpaceDBManager.OperationErrorDelegate(manager_OperationError);
                                dataSpace.ExtendedCompilationError += new DataEngine.DataSpace.ExtendedCompilationErrorDelegate(dataSpace_ExtendedCompilationError);
                                dataSpace.CalculationError += new DataEngine.DataSpace.CompilationErrorDelegate(dataSpace_CompilationError);
                            }
                            if (targetProgress != null)
                            {
                                dataSpaceManager.Progress += new DataSpaceDBManager.ProgressDelegate(manager_Progress);
                            }
                            // A caller-supplied pre-load control takes the place of
                            // manager_PreLoadControl, which always chooses to load the current
                            // space.
                            if (delegatePreLoadControl != null)
                            {
                                dataSpaceManager.PreLoadControl += delegatePreLoadControl;
                            }
                            else
                            {
                                dataSpaceManager.PreLoadControl += new DataSpaceDBManager.PreLoadControlDelegate(manager_PreLoadControl);
                            }

                            // load data
                            dataSpaceManager.LoadFromDB(objectSelectionManager.DBManager.DbCommon.Connection, ldpBaseRange);

                            // Detaches the same handlers after the load. Removing a newly created
                            // delegate works because delegates for the same method and target
                            // compare equal.
                            if (targetError != null)
                            {
                                dataSpaceManager.OperationError -= new DataSpaceDBManager.OperationErrorDelegate(manager_OperationError);
                                dataSpace.ExtendedCompilationError -= new DataEngine.DataSpace.ExtendedCompilationErrorDelegate(dataSpace_ExtendedCompilationError);
                                dataSpace.CalculationError -= new DataEngine.DataSpace.CompilationErrorDelegate(dataSpace_CompilationError);
                            }
                            if (targetProgress != null)
                            {
                                dataSpaceManager.Progress -= new DataSpaceDBManager.ProgressDelegate(manager_Progress);
                            }
                            if (delegatePreLoadControl != null)
                            {
                                dataSpaceManager.PreLoadControl -= delegatePreLoadControl;
                            }
                            else
                            {
                                dataSpaceManager.PreLoadControl -= new DataSpaceDBManager.PreLoadControlDelegate(manager_PreLoadControl);
                            }

                            Logger.Debug("Data loaded.");
                        }
                    }
                    catch (System.Exception exc)
                    {
                        // Any exception from choosing, running or detaching the DB manager is
                        // reported as OperationError; without a targetError it is dropped without
                        // logging.
                        if (targetError != null)
                        {
                            targetError(this, new OperationErrorArgs(OperationErrorArgs.ErrorType.OperationError, exc.Message, exc.StackTrace));
                        }
                    }
                    finally
                    {
                        // Disposed on every path, including after an exception.
                        if (dataSpaceManager != null) dataSpaceManager.Dispose();
                    }
                }
                finally
                {
                    // Runs even when registration or version mapping throws: it releases the
                    // object selection manager if one was obtained and unregisters the space's
                    // callbacks.
                    if (objectSelectionManager != null) objectSelectionManager.Release();

                    this.dictionary.Remove(dataSpace);
                }
            }

            // Logged even when the space was null or of Portfolio origin and nothing was loaded.
            Logger.Debug("Data load completed.");
        }

        /// <summary>
        /// Reads only the scheme of a data space, over a connection opened here and closed in
        /// finally. Unlike Load and Save it also runs for Portfolio-origin spaces, takes no
        /// callbacks and does not use the dictionary, so failures are only logged.
        /// </summary>
        public void LoadMetaData(DataEngine.DataSpace dataSpace)
        {
            LoadMetaData(dataSpace, Text.CurrentLanguage);
        }
        public void LoadMetaData(DataEngine.DataSpace dataSpace, Text.Languages language)
        {
            Logger.Debug("MetaData load started.");

            // validate initial parameters
            if (dataSpace != null)
            {
                DbCommon dbCommon = null;

                try
                {
                    // open database connection manually
                    dbCommon = DbFactory.GetInstance(this.CyraVexClient.Connection);
                    // Opened here and closed in the outer finally, whether or not the scheme read
                    // succeeds.
                    dbCommon.Open();
                    Logger.Debug("Connection opened.");
                    {
                        // load scheme
                        DataSpaceDBManager dataSpaceManager = null;
                        try
                        {
                            if (this.CyraVexClient.Connection.ConfigurationInfo.Database.Type == ConfigurationInfo.DatabaseType.OLAP)
                            {
                                dataSpaceManager = DataSpaceDBManager.CreateInstance(dataSpace, DataSpaceDBManager.DataSpaceProviders.Offline);
                            }
                            else
                            {
                                dataSpaceManager = DataSpaceDBManager.CreateInstance(dataSpace, (this.CyraVexClient.Connection.ConfigurationInfo.Database.Type == ConfigurationInfo.DatabaseType.Oracle ? DataSpaceDBManager.DataSpaceProviders.Oracle : DataSpaceDBManager.DataSpaceProviders.MSSQLServer));
                            }

                            if (dataSpaceManager != null)
                            {
                                dataSpaceManager.Language = Text.ResolveLanguagePrefix(language);
                                dataSpaceManager.TakeMetaDataFromDB(dbCommon.Connection);
                                Logger.Debug("MetaData loaded.");
                            }
                        }
                        catch (System.Exception exc)
                        {
                            // The exception is logged and not rethrown, so the caller gets no
                            // signal of failure beyond the log.
                            Logger.Error(exc);
                        }
                        finally
                        {
                            if (dataSpaceManager != null) dataSpaceManager.Dispose();
                        }
                    }
                }
                finally
                {
                    if (dbCommon != null) dbCommon.Close();
                }
            }

            Logger.Debug("MetaData load completed.");
        }

        /// <summary>
        /// The Save overloads default the language to the current one and the callbacks to null.
        /// </summary>
        public void Save(DataEngine.DataSpace dataSpace)
        {
            Save(dataSpace, Text.CurrentLanguage);
        }
        public void Save(DataEngine.DataSpace dataSpace, Text.Languages language)
        {
            Save(dataSpace, language, null);
        }
        public void Save(DataEngine.DataSpace dataSpace, Text.Languages language, OperationError targetError)
        {
            Save(dataSpace, language, targetError, null);
        }
        /// <summary>
        /// Writes a data space to the database over a connection opened here; null and
        /// Portfolio-origin spaces are skipped. For the duration the space is registered in the
        /// dictionary, so DB errors and progress reach the given callbacks. Other exceptions go to
        /// targetError as OperationError, or are dropped when there is none. The connection is
        /// closed and the space unregistered in finally.
        /// </summary>
        public void Save(DataEngine.DataSpace dataSpace, Text.Languages language, OperationError targetError, OperationProgress targetProgress)
        {
            Logger.Debug("Data save started.");

            // validate initial parameters
            if (dataSpace != null && dataSpace.DataSpaceOrigin != DataEngine.DataSpace.DataSpaceOriginEnum.Portfolio)
            {
                DbCommon dbCommon = null;

                try
                {
                    // Registration comes before the connection is opened, so the finally block
                    // unregisters the space even if Open throws.
                    this.dictionary.Add(dataSpace, new DataSpaceTarget(targetError, targetProgress));

                    // open database connection manually
                    dbCommon = DbFactory.GetInstance(this.CyraVexClient.Connection);
                    dbCommon.Open();
                    Logger.Debug("Connection opened.");
                    {
                        // save data
                        DataSpaceDBManager dataSpaceManager = null;
                        try
                        {
                            if (this.CyraVexClient.Connection.ConfigurationInfo.Database.Type == ConfigurationInfo.DatabaseType.OLAP)
                            {
                                dataSpaceManager = DataSpaceDBManager.CreateInstance(dataSpace, DataSpaceDBManager.DataSpaceProviders.Offline);
                            }
                            else
                            {
                                dataSpaceManager = DataSpaceDBManager.CreateInstance(dataSpace, (this.CyraVexClient.Connection.ConfigurationInfo.Database.Type == ConfigurationInfo.DatabaseType.Oracle ? DataSpaceDBManager.DataSpaceProviders.Oracle : DataSpaceDBManager.DataSpaceProviders.MSSQLServer));
                            }

                            if (dataSpaceManager != null)
                            {
                                dataSpaceManager.Language = Text.ResolveLanguagePrefix(language);
                                // Saved rows are attributed to the id of the connected user.
                                dataSpaceManager.AuditUser = this.CyraVexClient.Connection.UserInfo.Id;

                                if (targetError != null)
                                {
                                    dataSpaceManager.OperationError += new DataSpaceDBManager.OperationErrorDelegate(manager_OperationError);
                                }
                                if (targetProgress != null)
                                {
                                    dataSpaceManager.Progress += new DataSpaceDBManager.ProgressDelegate(manager_Progress);
                                }

                                // save data
                                dataSpaceManager.SaveToDB(dbCommon.Connection);

                                // Handlers are removed in the reverse order of attachment once
                                // SaveToDB returns.
                                if (targetProgress != null)
                                {
                                    dataSpaceManager.Progress -= new DataSpaceDBManager.ProgressDelegate(manager_Progress);
                                }
                                if (targetError != null)
                                {
                                    dataSpaceManager.OperationError -= new DataSpaceDBManager.OperationErrorDelegate(manager_OperationError);
                                }

                                Logger.Debug("Data saved.");
                            }
                        }
                        catch (System.Exception exc)
                        {
                            if (targetError != null)
                            {
                                targetError(this, new OperationErrorArgs(OperationErrorArgs.ErrorType.OperationError, exc.Message, exc.StackTrace));
                            }
                        }
                        finally
                        {
                            if (dataSpaceManager != null) dataSpaceManager.Dispose();
                        }
                    }
                }
                finally
                {
                    if (dbCommon != null) dbCommon.Close();

                    this.dictionary.Remove(dataSpace);
                }
            }

            Logger.Debug("Data save completed.");
        }

        /// <summary>
        /// Obtains the data space for the id from the cache and converts the selection against it.
        /// The borrowed space goes back to the cache in finally, including after an exception. With
        /// a null selection, an empty id or no space found, the selection is returned unchanged.
        /// </summary>
        public DataSelection ConvertSelection(DataSelection selection, string idStr)
        {
            if (selection != null && !string.IsNullOrEmpty(idStr))
            {
                DataEngine.DataSpace newDataSpace = null;

                try
                {
                    newDataSpace = this.Cache.Get(this.CyraVexClient, idStr);
                    if (newDataSpace != null)
                    {
                        return ConvertSelection(selection, newDataSpace);
                    }
                }
                finally
                {
                    if (newDataSpace != null) this.Cache.Set(newDataSpace);
                }
            }

            return selection;
        }
        /// <summary>
        /// Gives names to unnamed dimensions of a selection from a data space, then folds the
        /// dimensions that are still unnamed into one. It changes the given selection in place and
        /// returns that same instance. Object dimensions are matched only to non-time dimensions,
        /// and time dimensions only to dimensions whose group id is in hGroupIdStr.
        /// </summary>
        public DataSelection ConvertSelection(DataSelection selection, DataEngine.DataSpace dataSpace)
        {
            if (selection != null && dataSpace != null)
            {
                // object selection
                if (selection.Object != null)
                {
                    List<ObjectSelection.DimensionSelection> lemptyDimensions;

                    // add default dimensions
                    foreach (ObjectSelection.DimensionSelection dimension in selection.Object.Dimensions)
                    {
                        // Only a null name triggers the lookup: the first loaded dimension whose
                        // Text equals the selection's Description lends its Name. A dimension
                        // whose name is an empty string is not looked up.
                        if (dimension.Name == null)
                        {
                            // find dimension by text
                            for (int i = 0; i < dataSpace.LoadedDimensions; i++)
                            {
                                // Skips time dimensions, so an object selection never takes a time
                                // dimension's name.
                                if (!hGroupIdStr.Contains(dataSpace.Dimensions[i].GroupIdStr))
                                {
                                    if (dataSpace.Dimensions[i].Text == dimension.Description)
                                    {
                                        dimension.Name = dataSpace.Dimensions[i].Name;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // remove empty dimension
                    lemptyDimensions = new List<ObjectSelection.DimensionSelection>();
                    // Every dimension still without a name is collected; all but the first are
                    // removed and their groups appended to the first. Example: unnamed dimensions
                    // U1{g1}, U2{g2}, U3{g3} end as U1{g1, g2, g3}.
                    foreach (ObjectSelection.DimensionSelection dimension in selection.Object.Dimensions)
                    {
                        if (string.IsNullOrEmpty(dimension.Name))
                        {
                            lemptyDimensions.Add(dimension);
                        }
                    }
                    // Removal happens after collecting, outside the enumeration of the dimensions.
                    if (lemptyDimensions.Count > 1)
                    {
                        for (int i = 1; i < lemptyDimensions.Count; i++)
                        {
                            selection.Object.Dimensions.Remove(lemptyDimensions[i]);
                            foreach (ObjectSelection.GroupSelection group in lemptyDimensions[i].Groups)
                            {
                                lemptyDimensions[0].Groups.Add(group);
                            }
                        }
                    }
                }

                // time selection
                if (selection.Time != null)
                {
                    List<TimeSelection.DimensionSelection> lemptyDimensions;

                    // add default dimensions
                    foreach (TimeSelection.DimensionSelection dimension in selection.Time.Dimensions)
                    {
                        // Same lookup by description as for objects, limited to time dimensions.
                        if (dimension.Name == null)
                        {
                            // find dimension by text
                            for (int i = 0; i < dataSpace.LoadedDimensions; i++)
                            {
                                if (hGroupIdStr.Contains(dataSpace.Dimensions[i].GroupIdStr))
                                {
                                    if (dataSpace.Dimensions[i].Text == dimension.Description)
                                    {
                                        dimension.Name = dataSpace.Dimensions[i].Name;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // remove empty dimension
                    lemptyDimensions = new List<TimeSelection.DimensionSelection>();
                    // Unnamed time dimensions are set to an empty name with no description and
                    // then folded into the first one, with their times appended in order.
                    foreach (TimeSelection.DimensionSelection dimension in selection.Time.Dimensions)
                    {
                        if (string.IsNullOrEmpty(dimension.Name))
                        {
                            dimension.Name = string.Empty;
                            dimension.Description = null;
                            lemptyDimensions.Add(dimension);
                        }
                    }
                    if (lemptyDimensions.Count > 1)
                    {
                        for (int i = 1; i < lemptyDimensions.Count; i++)
                        {
                            selection.Time.Dimensions.Remove(lemptyDimensions[i]);
                            foreach (CyraVexTime givenTime in lemptyDimensions[i].Times)
                            {
                                lemptyDimensions[0].Times.Add(givenTime);
                            }
                        }
                    }
                }
            }

            return selection;
        }

        /// <summary>
        /// Merges against a data space taken from the cache by id and handed back in finally. When
        /// the id is empty, the merge selection is null or no space is found, the result is a clone
        /// of the base selection, or null for a null base.
        /// </summary>
        public DataSelection MergeSelection(string baseIdStr, DataSelection baseSelection, DataSelection mergeSelection)
        {
            if (mergeSelection != null && !string.IsNullOrEmpty(baseIdStr))
            {
                DataEngine.DataSpace newDataSpace = null;

                try
                {
                    newDataSpace = this.Cache.Get(this.CyraVexClient, baseIdStr);
                    if (newDataSpace != null)
                    {
                        return MergeSelection(newDataSpace, baseSelection, mergeSelection);
                    }
                }
                finally
                {
                    if (newDataSpace != null) this.Cache.Set(newDataSpace);
                }
            }

            return (baseSelection != null) ? (DataSelection)baseSelection.Clone() : null;
        }
        /// <summary>
        /// Builds the result from clones. With no merge selection the result is a clone of the
        /// base; with no base it is a clone of the merge. Otherwise the object, time and version
        /// parts are merged separately.
        /// </summary>
        public DataSelection MergeSelection(DataEngine.DataSpace baseDataSpace, DataSelection baseSelection, DataSelection mergeSelection)
        {
            DataSelection newSelection = (baseSelection != null) ? (DataSelection)baseSelection.Clone() : null;

            if (mergeSelection != null)
            {
                if (newSelection != null)
                {
                    // Reads the parts from the original base selection; each helper clones its own
                    // input, so the cloned parts set at the top are replaced.
                    newSelection.Object = MergeObjectSelection(baseDataSpace, baseSelection.Object, mergeSelection.Object);
                    newSelection.Time = MergeTimeSelection(baseSelection.Time, mergeSelection.Time);
                    newSelection.Version = MergeVersionSelection(baseSelection.Version, mergeSelection.Version);
                }
                else
                {
                    newSelection = (DataSelection)mergeSelection.Clone();
                }
            }

            return newSelection;
        }

        /// <summary>
        /// Merges object selections. Group ids are turned into dimension ids through the
        /// connection's full group list; without a client or a group list, the result is a plain
        /// clone of the base. First the merge's unnamed (default) dimension overrides groups in
        /// base dimensions that belong to the same dimension id. Then each merge dimension replaces
        /// a matching base dimension of the same name, or is added when the base has none.
        /// </summary>
        private ObjectSelection MergeObjectSelection(DataEngine.DataSpace baseSpace, ObjectSelection baseSelection, ObjectSelection mergeSelection)
        {
            ObjectSelection newSelection = (baseSelection != null) ? (ObjectSelection)baseSelection.Clone() : null;

            if (mergeSelection != null)
            {
                if (newSelection != null)
                {
                    // Maps each group's IdStr to the group; a repeated IdStr keeps the last group
                    // listed.
                    Dictionary<string, CyraVexGroup> hDimGroup = null;
                    if (this.CyraVexClient != null)
                    {
                        // get all groups
                        List<CyraVexGroup> lGroups = CyraVexGroup.GetGroups(this.CyraVexClient.Connection);
                        if (lGroups != null)
                        {
                            hDimGroup = new Dictionary<string, CyraVexGroup>();
                            foreach (CyraVexGroup givenGroup in lGroups)
                            {
                                hDimGroup[givenGroup.IdStr] = givenGroup;
                            }
                        }
                    }
                    if (hDimGroup != null)
                    {
                        // get default dimension
                        ObjectSelection.DimensionSelection mergeDefaultDimension = mergeSelection.Dimensions[string.Empty];
                        // When the merge has no default dimension, this first step is skipped and
                        // only the merge by name below applies.
                        if (mergeDefaultDimension != null)
                        {
                            // set all dimensions
                            foreach (ObjectSelection.DimensionSelection baseDimension in newSelection.Dimensions)
                            {
                                // Becomes true at the first matching default group, so the base
                                // dimension's groups are cleared once and then collect every
                                // match.
                                bool iResultDim = false;

                                // Dimension ids the base dimension covers: taken from its groups
                                // if it has any, otherwise from the data space dimension of the
                                // same name, whose GroupIdStr is looked up in the map. A name that
                                // is not loaded in the space, or a group id missing from the map,
                                // leaves the set empty and the dimension untouched.
                                HashSet<int> hDim = new HashSet<int>();
                                if (baseDimension.Groups.Count > 0)
                                {
                                    // get all base dimension IDs
                                    foreach (ObjectSelection.GroupSelection green in baseDimension.Groups)
                                    {
                                        CyraVexGroup resultGroup = null;
                                        if (hDimGroup.TryGetValue(green.IdStr, out resultGroup))
                                        {
                                            hDim.Add(resultGroup.DimensionId);
                                        }
                                    }
                                }
                                else
                                {
                                    if (baseSpace != null)
                                    {
                                        for (int i = 0; i < baseSpace.LoadedDimensions; i++)
                                        {
                                            if (baseSpace.Dimensions[i].Name == baseDimension.Name)
                                            {
                                                CyraVexGroup resultGroup = null;
                                                if (!hDimGroup.TryGetValue(baseSpace.Dimensions[i].GroupIdStr, out resultGroup))
                                                {
                                                    break;
                                                }

                                                hDim.Add(resultGroup.DimensionId);
                                                break;
                                            }
                                        }
                                    }
                                }

                                // merge default groups
                                foreach (ObjectSelection.GroupSelection green in mergeDefaultDimension.Groups)
                                {
                                    // Example: base dimension Region holds g1 of dimension 5;
                                    // default groups g7 (dimension 5) and g9 (dimension 8) leave
                                    // Region holding only a clone of g7.
                                    CyraVexGroup resultGroup = null;
                                    if (hDimGroup.TryGetValue(green.IdStr, out resultGroup) && hDim.Contains(resultGroup.DimensionId))
                                    {
                                        if (!iResultDim)
                                        {
                                            baseDimension.Groups.Clear();
                                        }

                                        baseDimension.Groups.Add((ObjectSelection.GroupSelection)green.Clone());
                                        iResultDim = true;
                                    }
                                }
                            }
                        }

                        // merge objects
                        foreach (ObjectSelection.DimensionSelection green in mergeSelection.Dimensions)
                        {
                            // get base dimension
                            ObjectSelection.DimensionSelection baseDimension = newSelection.Dimensions[green.Name];

                            // A base dimension of the same name is replaced by a clone of the
                            // merge dimension only when the two overlap: some base group shares a
                            // dimension id with the merge's groups or, if the base has no groups,
                            // the name is a loaded dimension of the space. Otherwise the base
                            // dimension stays as it is.
                            if (baseDimension != null)
                            {
                                bool iMerge = false;

                                // Merge groups whose IdStr is not in the map add no dimension id,
                                // so a merge dimension made only of unknown groups cannot replace
                                // a base dimension that has groups.
                                HashSet<int> hDim = new HashSet<int>();

                                // get all dimension IDs
                                foreach (ObjectSelection.GroupSelection group in green.Groups)
                                {
                                    CyraVexGroup resultGroup = null;
                                    if (hDimGroup.TryGetValue(group.IdStr, out resultGroup))
                                    {
                                        hDim.Add(resultGroup.DimensionId);
                                    }
                                }

                                if (baseDimension.Groups.Count > 0)
                                {
                                    // get all selected current dimension IDs
                                    foreach (ObjectSelection.GroupSelection group in baseDimension.Groups)
                                    {
                                        CyraVexGroup resultGroup = null;
                                        if (hDimGroup.TryGetValue(group.IdStr, out resultGroup) && hDim.Contains(resultGroup.DimensionId))
                                        {
                                            iMerge = true;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    if (baseSpace != null)
                                    {
                                        for (int i = 0; i < baseSpace.LoadedDimensions; i++)
                                        {
                                            if (baseSpace.Dimensions[i].Name == baseDimension.Name)
                                            {
                                                iMerge = true; // default dimension set result too
                                                break;
                                            }
                                        }
                                    }
                                }

                                if(iMerge)
                                {
                                    // replace
                                    newSelection.Dimensions.Remove(baseDimension);
                                    newSelection.Dimensions.Add((ObjectSelection.DimensionSelection)green.Clone());
                                }
                            }
                            else
                            {
                                // add new dimension
                                newSelection.Dimensions.Add((ObjectSelection.DimensionSelection)green.Clone());
                            }
                        }
                    }
                }
                else
                {
                    // With no base object selection, the result is a clone of the merge, made
                    // without any group lookup.
                    newSelection = (ObjectSelection)mergeSelection.Clone();
                }
            }

            return newSelection;
        }

        /// <summary>
        /// Merges time selections. The first time in the merge's unnamed dimension becomes the base
        /// date of every base dimension. Then each merge dimension, the unnamed one included,
        /// replaces the base dimension of the same name or is added, so merge dimensions always win
        /// by name.
        /// </summary>
        private TimeSelection MergeTimeSelection(TimeSelection baseSelection, TimeSelection mergeSelection)
        {
            TimeSelection newSelection = (baseSelection != null) ? (TimeSelection)baseSelection.Clone() : null;

            if (mergeSelection != null)
            {
                if (newSelection != null)
                {
                    // get default dimension
                    TimeSelection.DimensionSelection mergeDefaultDimension = mergeSelection.Dimensions[string.Empty];
                    if (mergeDefaultDimension != null)
                    {
                        // Stays null when the default dimension holds no times; SetBaseDate is
                        // then called with null.
                        CyraVexTime baseTime = null;
                        foreach (CyraVexTime givenTime in mergeDefaultDimension.Times)
                        {
                            baseTime = givenTime;
                            break;
                        }

                        // Runs before the merge by name, so dimensions copied from the merge below
                        // do not get the new base date.
                        foreach (TimeSelection.DimensionSelection baseDimension in newSelection.Dimensions)
                        {
                            baseDimension.SetBaseDate(baseTime);
                        }
                    }

                    // merge objects
                    foreach (TimeSelection.DimensionSelection mergeDimension in mergeSelection.Dimensions)
                    {
                        TimeSelection.DimensionSelection baseDimension = newSelection.Dimensions[mergeDimension.Name];
                        if (baseDimension != null)
                        {
                            newSelection.Dimensions.Remove(baseDimension);
                        }

                        newSelection.Dimensions.Add((TimeSelection.DimensionSelection)mergeDimension.Clone());
                    }
                }
                else
                {
                    newSelection = (TimeSelection)mergeSelection.Clone();
                }
            }

            return newSelection;
        }

        /// <summary>
        /// Merges version selections by position. For each index in the merge, an existing base
        /// entry takes the merge entry's IdStr and keeps its own Name; indexes past the end of the
        /// base are appended as clones. Example: base [A:1, B:2] with merge [x:9, y:7, z:5] gives
        /// [A:9, B:7, z:5].
        /// </summary>
        private VersionSelection MergeVersionSelection(VersionSelection baseSelection, VersionSelection mergeSelection)
        {
            VersionSelection newSelection = (baseSelection != null) ? (VersionSelection)baseSelection.Clone() : null;

            if (mergeSelection != null)
            {
                if (newSelection != null)
                {
                    for (int iv = 0; iv < mergeSelection.Versions.Count; iv++)
                    {
                        // get default version
                        if (iv < newSelection.Versions.Count)
                        {
                            newSelection.Versions[iv].IdStr = mergeSelection.Versions[iv].IdStr;
                        }
                        else
                        {
                            newSelection.Versions.Add((VersionSelection.DataSelection)mergeSelection.Versions[iv].Clone());
                        }
                    }
                }
                else
                {
                    newSelection = (VersionSelection)mergeSelection.Clone();
                }
            }

            return newSelection;
        }

        /// <summary>
        /// Returns a filled-in clone of the selection, or null when the selection or the data space
        /// is null. The object and time parts are expanded separately from their unnamed default
        /// dimension; the version part stays as in the clone.
        /// </summary>
        public DataSelection ConvertEmptySelection(DataSelection selection, DataEngine.DataSpace dataSpace)
        {
            if (selection != null && dataSpace != null)
            {
                // Cloned first, so the caller's selection object is not the one returned.
                DataSelection newSelection = (selection != null) ? (DataSelection)selection.Clone() : null;

                if (newSelection != null)
                {
                    newSelection.Object = ConvertEmptySelection(newSelection.Object, dataSpace);
                    newSelection.Time = ConvertEmptySelection(newSelection.Time, dataSpace);
                }

                return newSelection;
            }

            return null;
        }

        /// <summary>
        /// Gives each object dimension used by the space's measures that the selection does not yet
        /// name a dimension selection made of the default dimension's groups belonging to it. This
        /// needs an unnamed default dimension with at least one group and an available group list;
        /// otherwise the clone is returned as it is.
        /// </summary>
        private ObjectSelection ConvertEmptySelection(ObjectSelection selection, DataEngine.DataSpace dataSpace)
        {
            ObjectSelection newSelection = (selection != null) ? (ObjectSelection)selection.Clone() : null;

            if (newSelection != null)
            {
                ObjectSelection.DimensionSelection defaultDimension = newSelection.Dimensions[string.Empty];

                if (defaultDimension != null && defaultDimension.Groups != null && defaultDimension.Groups.Count > 0)
                {
                    // Groups bucketed by dimension id, so the groups of one dimension can be found
                    // from a DimensionSpace's Dimension value.
                    Dictionary<int, List<CyraVexGroup>> hDimGroup = null;
                    if (this.CyraVexClient != null)
                    {
                        // get all groups
                        List<CyraVexGroup> lGroups = CyraVexGroup.GetGroups(this.CyraVexClient.Connection);
                        if (lGroups != null)
                        {
                            hDimGroup = new Dictionary<int, List<CyraVexGroup>>();
                            foreach (CyraVexGroup givenGroup in lGroups)
                            {
                                List<CyraVexGroup> llist;
                                if (!hDimGroup.TryGetValue(givenGroup.DimensionId, out llist))
                                {
                                    hDimGroup[givenGroup.DimensionId] = llist = new List<CyraVexGroup>();
                                }

                                llist.Add(givenGroup);
                            }
                        }
                    }
                    if (hDimGroup != null)
                    {
                        // get data space dimensions
                        HashSet<DimensionSpace> hDimensionSpace = new HashSet<DimensionSpace>();
                        // Collects the distinct non-time dimension spaces referenced by the first
                        // DimensionCount columns of each loaded measure; a dimension shared by
                        // several measures is handled once.
                        for (int i = 0; i < dataSpace.LoadedMeasures; i++)
                        {
                            for (int c = 0; c < dataSpace.Measures[i].DimensionCount; c++)                                
                            {
                                DimensionSpace refSpace = dataSpace.Measures[i].Columns[c].ReferenceSpace as DimensionSpace;
                                if(refSpace != null)
                                {
                                    if (!hGroupIdStr.Contains(refSpace.GroupIdStr))
                                    {
                                        hDimensionSpace.Add(refSpace);
                                    }
                                }
                            }
                        }

                        // find empty ds dimension
                        foreach (DimensionSpace refSpace in hDimensionSpace)
                        {
                            // Dimensions the selection already names are left alone; only missing
                            // ones are filled.
                            ObjectSelection.DimensionSelection findDimension = newSelection.Dimensions[refSpace.Name];
                            if(findDimension == null)
                            {
                                // find dimension in info groups
                                List<CyraVexGroup> llist;
                                if (hDimGroup.TryGetValue(refSpace.Dimension, out llist))
                                {
                                    findDimension = new ObjectSelection.DimensionSelection(refSpace.Name);

                                    foreach (CyraVexGroup dimGroup in llist)
                                    {
                                        // Copies, as clones, only the groups that appear in the
                                        // default dimension. Example: dimension 5 has groups g1,
                                        // g2, g3 and the default dimension selects g2 and g9; the
                                        // new dimension gets g2.
                                        ObjectSelection.GroupSelection oGroup = defaultDimension.Groups[dimGroup.IdStr];

                                        if (oGroup != null)
                                        {
                                            // add default group
                                            findDimension.Groups.Add((ObjectSelection.GroupSelection)oGroup.Clone());
                                        }
                                    }

                                    // A dimension with no matching default group is not added and
                                    // stays unselected.
                                    if (findDimension.Groups.Count > 0)
                                    {
                                        newSelection.Dimensions.Add(findDimension);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return newSelection;
        }

        /// <summary>
        /// Does the same for time: each time dimension referenced by a loaded measure and missing
        /// from the selection gets copies of all times in the unnamed default dimension. This
        /// requires that default dimension to hold at least one time; the default dimension itself
        /// stays in the selection.
        /// </summary>
        private TimeSelection ConvertEmptySelection(TimeSelection selection, DataEngine.DataSpace dataSpace)
        {
            TimeSelection newSelection = (selection != null) ? (TimeSelection)selection.Clone() : null;

            if (newSelection != null)
            {
                // time selection
                TimeSelection.DimensionSelection defaultDimension = newSelection.Dimensions[string.Empty];

                if (defaultDimension != null && defaultDimension.Times != null && defaultDimension.Times.Count > 0)
                {
                    // get data space dimensions
                    HashSet<DimensionSpace> hDimensionSpace = new HashSet<DimensionSpace>();
                    for (int i = 0; i < dataSpace.LoadedMeasures; i++)
                    {
                        for (int c = 0; c < dataSpace.Measures[i].DimensionCount; c++)
                        {
                            DimensionSpace refSpace = dataSpace.Measures[i].Columns[c].ReferenceSpace as DimensionSpace;
                            if (refSpace != null)
                            {
                                if (hGroupIdStr.Contains(refSpace.GroupIdStr))
                                {
                                    hDimensionSpace.Add(refSpace);
                                }
                            }
                        }
                    }

                    // find empty ds dimension
                    foreach (DimensionSpace refSpace in hDimensionSpace)
                    {
                        TimeSelection.DimensionSelection findDimension = newSelection.Dimensions[refSpace.Name];
                        if (findDimension == null)
                        {
                            // find dimension in info groups
                            findDimension = new TimeSelection.DimensionSelection(refSpace.Name);
                            foreach (CyraVexTime gDate in defaultDimension.Times)
                            {
                                findDimension.Times.Add((CyraVexTime)gDate.Clone());
                            }

                            if (findDimension.Times.Count > 0)
                            {
                                newSelection.Dimensions.Add(findDimension);
                            }
                        }
                    }
                }
            }

            return newSelection;
        }

        /// <summary>
        /// Sends a DB manager error to the callback registered for the manager's data space, as
        /// ApplicationError, ApplicationWarning or DataBaseError; other statuses are not forwarded.
        /// The message is logged as a warning whenever the manager has a data space, whether or not
        /// a target is registered.
        /// </summary>
        private void manager_OperationError(object sender, DataSpaceDBManager.OperationStatus status, string message, object errorObject)
        {
            DataSpaceDBManager manager = (DataSpaceDBManager)sender;
            if (manager != null && manager.DataSpace != null)
            {
                DataSpaceTarget target;
                if (this.dictionary.TryGetValue(manager.DataSpace, out target))
                {
                    if (target.TargetError != null)
                    {
                        switch (status)
                        {
                            case DataSpaceDBManager.OperationStatus.ApplicationError:
                                target.TargetError(this, new OperationErrorArgs(OperationErrorArgs.ErrorType.ApplicationError, message, errorObject));
                                break;
                            case DataSpaceDBManager.OperationStatus.ApplicationMessage:
                                target.TargetError(this, new OperationErrorArgs(OperationErrorArgs.ErrorType.ApplicationWarning, message, errorObject));
                                break;
                            case DataSpaceDBManager.OperationStatus.DataBaseError:
                                target.TargetError(this, new OperationErrorArgs(OperationErrorArgs.ErrorType.DataBaseError, message, errorObject));
                                break;
                        }
                    }
                }

                Logger.Warning(message);
            }
        }

        /// <summary>
        /// Wraps progress from the DB manager and passes it to the progress callback registered for
        /// its data space, if there is one.
        /// </summary>
        private void manager_Progress(object sender, ProgressArgs args)
        {
            DataSpaceDBManager manager = (DataSpaceDBManager)sender;
            if (manager != null && manager.DataSpace != null)
            {
                DataSpaceTarget target;
                if (this.dictionary.TryGetValue(manager.DataSpace, out target))
                {
                    if (target.TargetProgress != null)
                    {
                        target.TargetProgress(this, new OperationProgressArgs(args));
                    }
                }
            }
        }

        /// <summary>
        /// Default pre-load decision: always LoadCurrentSpace, whatever the measure or the
        /// estimated row count.
        /// </summary>
        private DataSpaceDBManager.PreLoadControlEnum manager_PreLoadControl(object sender, DataEngine.MeasureSpace measure, int estimatedRows)
        {
            return DataSpaceDBManager.PreLoadControlEnum.LoadCurrentSpace;
        }

        /// <summary>
        /// Extended compilation errors may come from the data space itself or from one of its
        /// column spaces. The owning data space is the key used to find the callback, and the
        /// column is passed on as the error detail. Nothing is logged here.
        /// </summary>
        private void dataSpace_ExtendedCompilationError(object sender, DataEngine.ColumnBase column, int line, string errorNumber, string message)
        {
            DataEngine.DataSpace dataSpace = sender as DataEngine.DataSpace;
            if (dataSpace == null)
            {
                DataEngine.ColumnSpace columnSpace = sender as DataEngine.ColumnSpace;
                if (columnSpace != null) dataSpace = columnSpace.DataSpace;
            }

            if (dataSpace != null)
            {
                DataSpaceTarget target;
                if (this.dictionary.TryGetValue(dataSpace, out target))
                {
                    if (target.TargetError != null)
                    {
                        target.TargetError(this, new OperationErrorArgs(OperationErrorArgs.ErrorType.CompilationError, message, column));
                    }
                }
            }
        }

        /// <summary>
        /// Calculation errors from a column are routed by the column's owning data space and also
        /// logged as warnings. The detail text names the dimension members of the failing row.
        /// </summary>
        private bool dataSpace_CompilationError(DataEngine.ColumnBase column, int row, string errorMessage)
        {
            if (column != null && column.Space != null && column.Space.DataSpace != null)
            {
                DataSpaceTarget target;
                if (this.dictionary.TryGetValue(column.Space.DataSpace, out target))
                {
                    if (target.TargetError != null)
                    {
                        target.TargetError(this, new OperationErrorArgs(OperationErrorArgs.ErrorType.CompilationError, errorMessage, GetCompilationErrorDescription(column, row)));
                    }
                }

                Logger.Warning(errorMessage);
            }

            // Returns true on every path, including when no target is found.
            return true;
        }

        /// <summary>
        /// Builds the localized detail text for a failing cell. For a measure column it lists the
        /// caption of each dimension key at that row as "[a], [b]" and inserts it, with the
        /// column's string, into the resource text. Non-measure columns get an empty list, and a
        /// null column yields null.
        /// </summary>
        private string GetCompilationErrorDescription(DataEngine.ColumnBase column, int row)
        {
            if (column != null)
            {
                StringBuilder sbDicts = new StringBuilder();

                MeasureSpace measure = column.Space as MeasureSpace;
                if(measure != null)
                {
                    for (int i = 0; i < measure.DimensionCount; i++)
                    {
                        // get dimension
                        DimensionSpace dimensionSpace = measure.Columns[i].ReferenceSpace as DimensionSpace;
                        if (dimensionSpace != null)
                        {
                            // format descriptions
                            if (sbDicts.Length != 0) sbDicts.Append(", ");
                            sbDicts.Append("[");
                            // The first DimensionCount columns of a measure hold integer keys into
                            // their dimension's captions; row selects the key.
                            sbDicts.Append(dimensionSpace.Caption[measure.Columns[i].integerData[row]]);
                            sbDicts.Append("]");
                        }
                    }
                }

                return Text.GetLocal(Assembly.GetExecutingAssembly(), "DataSpaceManager.CompilationError.Detail", new object[] { column.ToString(), sbDicts.ToString() });
            }

            return null;
        }

        /// <summary>
        /// Same as the full overload with skipData false.
        /// </summary>
        public static DataEngine.DataSpace CreateDataSpace(int documentType, byte[] content)
        {
            return CreateDataSpace(documentType, content, false);
        }
        /// <summary>
        /// Creates a data space from XML content according to the document type code. Standard
        /// documents get only their scheme loaded. External documents go through ExternalDataSpace,
        /// which receives the negation of skipData in GetDataSpace. Project documents become
        /// portfolio data spaces. The result is null for an unsupported type or when creation
        /// throws before a space exists; a space created but not fully loaded carries the
        /// ErrorLoaded origin flag.
        /// </summary>
        public static DataEngine.DataSpace CreateDataSpace(int documentType, byte[] content, bool skipData)
        {
            ExternalDataSpace eds = null;
            DataEngine.DataSpace dataSpace = null;

            try
            {
                XmlTextReader reader = new XmlTextReader(new MemoryStream(content));
                // Turns off resolution of external resources, so references in the content to
                // outside documents or entities are not fetched.
                reader.XmlResolver = null;

                switch (documentType)
                {
                    case DocumentTypeStandard:
                        dataSpace = new DataEngine.DataSpace();
                        // Static logging handler; it is not detached, so it stays attached to the
                        // returned space.
                        dataSpace.ExtendedCompilationError += new DataEngine.DataSpace.ExtendedCompilationErrorDelegate(DataSpace_ExtendedCompilationError);
                        // load scheme but not calculate because user has possibly no access to data !!!
                        if (!dataSpace.LoadScheme(reader))
                        {
                            // A failed scheme load still returns the space, flagged with
                            // ErrorLoaded for callers to check.
                            dataSpace.DataSpaceOrigin |= DataEngine.DataSpace.DataSpaceOriginEnum.ErrorLoaded;
                        }
                        break;
                    case DocumentTypeExternal:
                        eds = new ExternalDataSpace(reader);
                        eds.ExternalMessenger += new ExternalMessage.ExternalMessageDelegate(Eds_ExternalMessenger);
                        dataSpace = eds.GetDataSpace(!skipData);
                        break;
                    case DocumentTypeProject:
                        // The portfolio types are found by type name at run time, so this file has
                        // no compile-time reference to them; they are in this one assembly. If a
                        // name does not resolve, the exception is caught below and null is returned.
                        Assembly assembly = typeof(DataSpaceManager).Assembly;
                        object portfolio = Activator.CreateInstance(assembly.GetType("CyraVex.Document.Template.Portfolio.PortfolioUserProject"), reader);
                        dataSpace = Activator.CreateInstance(assembly.GetType("CyraVex.Document.Portfolio.DataSpace.PortfolioDataSpace"), portfolio) as DataEngine.DataSpace;
                        break;
                    // An unknown type leaves dataSpace null, so null is returned.
                    default:
                        Logger.Warning("Document not supported.");
                        break;
                }
            }
            catch (System.Exception exc)
            {
                // When the exception came after the space was created, the space is returned
                // flagged with ErrorLoaded; otherwise null is returned.
                if (dataSpace != null) dataSpace.DataSpaceOrigin |= DataEngine.DataSpace.DataSpaceOriginEnum.ErrorLoaded;
                Logger.Error("CreateDataSpace", exc);
            }

            // The external reader is detached and disposed after the data space has been taken
            // from it, on success and on failure.
            if (eds != null)
            {
                eds.ExternalMessenger -= new ExternalMessage.ExternalMessageDelegate(Eds_ExternalMessenger);
                eds.Dispose();
            }

            return dataSpace;
        }

        /// <summary>
        /// Logs scheme compilation errors for spaces built by the static CreateDataSpace, which has
        /// no instance and no caller callback to send them to.
        /// </summary>
        static private void DataSpace_ExtendedCompilationError(object sender, DataEngine.ColumnBase column, int line, string errorNumber, string message)
        {
            Logger.Error("'{0}' [{1}] {2}", message, errorNumber, (column != null) ? column.ToString() : "colUnknown");
        }

        /// <summary>
        /// Messages with an error code of zero or a negative error type are logged as errors; all
        /// others are logged only at debug level.
        /// </summary>
        static private void Eds_ExternalMessenger(object sender, int errorType, int errorElement, int errorCode, string space, string source, string description)
        {
            if (errorCode == 0 || errorType < 0)
            {
                Logger.Error("Error type={3} '{0}' [{1}] {2}", space, source, description, errorType);
            }
            else
            {
                Logger.Debug("'{0}' [{1}] {2}", space, source, (description != null) ? description : string.Empty);
            }
        }
    }
}
