using System;
using System.Collections.Generic;
using CyraVex.DataEngine;
using CyraVex.Client;
using CyraVex.Objects;
using CyraVex.Log;

namespace CyraVex.DataSpace.Manager
{
    /// <summary>
    /// Keeps ready data spaces per document, so concurrent callers can reuse them instead of
    /// loading the document again.
    /// </summary>
    public class DataSpaceCache
    {
        /// <summary>
        /// Document id with the modify time in ticks it had when its data space was built.
        /// </summary>
        internal class CacheTag
        {
            private string idStr;
            private long modifyTime;

            internal string IdStr { get { return idStr; } }
            internal long ModifyTime { get { return modifyTime; } }

            internal CacheTag(string idStr, long modifyTime)
            {
                this.idStr = idStr;
                this.modifyTime = modifyTime;
            }
        }

        internal class CacheEntry
        {
            private long modifyTime;
            /// <summary>
            /// For highly concurrent access, we need a cache with multiple entries 
            /// for each document in the cache. Each entry has an up-to-date data space,
            /// which can be connected to objects.
            /// When use, one element should be removed from the array (atomically); 
            /// after use, the object is put into the array again.
            /// This arrangement solves the discrepancies between internal structures 
            /// of the data space.
            /// The array is a queue (stack), i.e. first in is last out.
            /// </summary>
            private List<CyraVex.DataEngine.DataSpace> array;

            internal long ModifyTime { get { return modifyTime; } set { modifyTime = value; } }

            internal CacheEntry(long modifyTime, CyraVex.DataEngine.DataSpace dataSpace)
            {
                this.modifyTime = modifyTime;
                array = new List<CyraVex.DataEngine.DataSpace>();
                Set(dataSpace);
            }

            /// <summary>
            /// Takes the last added data space out of the pool; returns null when the pool is
            /// empty, so the caller loads a new one.
            /// </summary>
            internal CyraVex.DataEngine.DataSpace Get()
            {
                CyraVex.DataEngine.DataSpace dataSpace = null;
                lock (array)
                {
                    if (array.Count > 0)
                    {
                        int N = array.Count - 1;
                        dataSpace = array[N];
                        array.RemoveAt(N);
                    }
                }
                return dataSpace;
            }

            internal void Set(CyraVex.DataEngine.DataSpace dataSpace)
            {
                lock (array)
                {
                    // A space already pooled is not added twice; otherwise two callers could take
                    // the same instance.
                    if (!array.Contains(dataSpace))
                    {
                        if (dataSpace != null)
                        {
                            // Reset before it goes back into the pool, so the next caller gets a
                            // clean space.
                            dataSpace.Reset();
                        }
                        array.Add(dataSpace);
                        Logger.Info("cache array size: " + array.Count.ToString());
                    }
                }
            }

            internal void Clear()
            {
                lock (array)
                {
                    array.Clear();
                }
            }
        }

        internal class Cache
        {
            /// <summary>
            /// Caches the document keyed by its IdStr, the string version of the CyraVexDocument.
            /// </summary>
            private Dictionary<string, CacheEntry> dictionary;

            internal Cache()
            {
                dictionary = new Dictionary<string, CacheEntry>();
            }

            internal CyraVex.DataEngine.DataSpace Get(CacheTag cacheTag)
            {
                if (cacheTag != null && !String.IsNullOrEmpty(cacheTag.IdStr))
                {
                    CacheEntry cacheEntry = null;
                    lock (dictionary)
                    {
                        if (dictionary.TryGetValue(cacheTag.IdStr, out cacheEntry))
                        {
                            // A newer document version makes every pooled space out of date; null
                            // forces a fresh load.
                            if (cacheTag.ModifyTime > cacheEntry.ModifyTime)
                            {
                                // an update is needed
                                return null;
                            }
                            return cacheEntry.Get();
                        }
                    }
                }
                return null;
            }

            internal void Set(CacheTag cacheTag, CyraVex.DataEngine.DataSpace dataSpace)
            {
                if (cacheTag != null && !String.IsNullOrEmpty(cacheTag.IdStr))
                {
                    CacheEntry cacheEntry = null;
                    lock (dictionary)
                    {
                        if (dictionary.TryGetValue(cacheTag.IdStr, out cacheEntry))
                        {
                            // A space built from an older version than the entry is dropped
                            // instead of pooled.
                            if (cacheTag.ModifyTime < cacheEntry.ModifyTime)
                            {
                                // got an obsolete document
                                // i.e. it was fetched with an obsolete tag
                                return;
                            }
                            else if (cacheTag.ModifyTime > cacheEntry.ModifyTime)
                            {
                                // needs to update the cache
                                cacheEntry.Clear();
                                cacheEntry.ModifyTime = cacheTag.ModifyTime;
                            }
                            cacheEntry.Set(dataSpace);
                        }
                        else
                        {
                            dictionary.Add(cacheTag.IdStr, new CacheEntry(cacheTag.ModifyTime, dataSpace));
                            Logger.Info("cache dictionary size: " + dictionary.Count.ToString());
                        }
                    }
                }
            }
        }

        private Cache cache;
        private CyraVexClient client;

        public DataSpaceCache(CyraVexClient client)
        {
            this.client = client;
            this.cache = new Cache();
        }

        public CyraVex.DataEngine.DataSpace Get(CyraVexClient client, string idStr)
        {
            if (client != null && idStr != null)
            {
                Logger.Debug("Load document ...");
                // try to load the document to get the tag
                CyraVexDocument document = null;
                try
                {
                    // A failed lookup is only logged and leads to a null result.
                    document = CyraVexDocument.GetDocument(client.Connection, idStr);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
                Logger.Debug("Load document completed.");
                if (document != null)
                {
                    // document (database object) is not truly loaded yet, however, the tag information is available
                    CacheTag tag = new CacheTag(idStr, document.ModifyTime.Ticks);
                    CyraVex.DataEngine.DataSpace dataSpace = cache.Get(tag);
                    if (dataSpace != null)
                    {
                        Logger.Debug("Getting cached " + idStr + " [" + dataSpace.GetHashCode().ToString() + "].");
                        // found in the cache. we are done.
                        return dataSpace;
                    }

                    Logger.Debug("Load document content ...");
                    // if the document is not cached, we have to do the redundant loading to get the content
                    try
                    {
                        document.LoadContent();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                    Logger.Debug("Load document content done.");
                    // A content load failure is only logged; no data space is built then.
                    if (document.Content != null)
                    {
                        Logger.Debug("Load schema for: " + idStr + " ...");
                        // now we got the document content; which is loaded into the data space
                        dataSpace = DataSpaceManager.CreateDataSpace((int)document.Type, document.Content);
                        // The tag lets Set put this space back under the version it was built
                        // from.
                        dataSpace.Tag = new CacheTag(idStr, document.ModifyTime.Ticks);
                        Logger.Debug("Load schema for: " + idStr + " completed.");
                        Logger.Debug("Getting " + idStr + " [" + dataSpace.GetHashCode().ToString() + "].");
                        return dataSpace;
                    }
                }
            }
            return null;
        }

        public void Set(CyraVex.DataEngine.DataSpace dataSpace)
        {
            // Migrated spaces are not pooled; their tag may no longer match their document.
            if (dataSpace != null && dataSpace.DataSpaceOrigin != CyraVex.DataEngine.DataSpace.DataSpaceOriginEnum.Migrated)
            {
                // a possible tracking reference is lost; for the migrated object.
                DataSpaceCache.CacheTag tag = (DataSpaceCache.CacheTag)dataSpace.Tag;
                if (tag != null)
                {
                    Logger.Debug("Setting " + tag.IdStr + " ["+dataSpace.GetHashCode().ToString()+"].");
                    cache.Set(tag, dataSpace);
                }
            }
        }
    }
}
